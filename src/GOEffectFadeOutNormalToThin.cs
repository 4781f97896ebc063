/*
 * 有効にされると、付けた物(CanvasGroup)を 0.2 秒で薄くして消す.
 */
using UnityEngine;

public class GOEffectFadeOutNormalToThin : MonoBehaviour
{
    void Update()
    {
        CanvasGroup cg = GetComponent<CanvasGroup>();
        cg.alpha -= 5f * Time.deltaTime;
        if (cg.alpha <= 0f)
            enabled = false;
    }
}
