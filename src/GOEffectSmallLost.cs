/*
 * 付けた物を小さくしていき、なくなったら消す.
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
