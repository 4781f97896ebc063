/*
 * Shrinks the object it is added to and destroys it when it is gone.
 */
using UnityEngine;

public class GOEffectSmallLost : MonoBehaviour
{
    public float speed = 1f;

    void Update()
    {
        float s = transform.localScale.x - speed * Time.deltaTime;
        if (s <= 0f)
        {
            Destroy(gameObject);
            return;
        }
        transform.localScale = new Vector3(s, s, 1f);
    }
}
