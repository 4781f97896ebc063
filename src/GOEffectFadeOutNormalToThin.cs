/*
 * Once enabled, fades the object it sits on (its CanvasGroup) out in 0.2 seconds.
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
