/*
 * Grows the object it is added to from scale 0 to 1, then removes itself.
 */
using UnityEngine;

public class GOEffectFadeInSmallToNormal : MonoBehaviour
{
    public float speed = 1f;

    void Update()
    {
        float s = transform.localScale.x + speed * Time.deltaTime;
        if (s >= 1f)
        {
            transform.localScale = Vector3.one;
            Destroy(this);
            return;
        }
        transform.localScale = new Vector3(s, s, 1f);
    }
}
