/*
 * Controls a popup window. It grows in from zero scale, shows one of two title and text pairs
 * chosen by the english flag in init, and on okClick adds a shrink effect and calls the stored
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyWindowCtr : MonoBehaviour
{
    public GameObject window;
    public Text text_title;
    public Text text_coment;
    public RectTransform text_baseImage;
    MyWork.ClickMethod clickmethod;
    // Use this for initialization
    void Start()
    {
        window.transform.localScale = Vector3.zero;
        var a = window.AddComponent<GOEffectFadeInSmallToNormal>();
        // The fade-in runs 3.5 times its default speed.
        a.speed *= 3.5f;
    }

    // Update is called once per frame
    void Update()
    {
        // Unity reports a destroyed window as null, so this controller removes itself once its
        // window is gone.
        if (window == null)
        {
            Destroy(gameObject);
        }
    }

    public void init(string title, string coment,string titleEn,string comentEn, bool english,MyWork.ClickMethod cmethod)
    {
        clickmethod = cmethod;
        if (english)
        {
            text_title.text = titleEn;
            text_coment.text = comentEn;
        }
        else
        {
            text_title.text = title;
            text_coment.text = coment;
        }
        // Text taller than 280 stretches both the text box and the backing image to its height
        // plus 50, so 300 gives 350.
        if (text_coment.preferredHeight>280)
        {
            float h = text_coment.preferredHeight+50;
            text_coment.rectTransform.sizeDelta = new Vector2(text_coment.rectTransform.sizeDelta.x, h);
            text_baseImage.sizeDelta = new Vector2(text_baseImage.sizeDelta.x, h);
        }
    }

    public void okClick()
    {
        GOEffectSmallLost a = window.AddComponent<GOEffectSmallLost>();
        a.speed *= 8;
        // init must have set the callback. It runs right after the shrink effect is added, not
        // after the effect ends.
        clickmethod();
        
    }
}
