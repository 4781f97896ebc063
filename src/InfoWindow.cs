/*
 * OKだけのお知らせ窓. Prefabs/InfoWindow(MyWindowCtr)を parent の下に出す.
 */
using UnityEngine;

public static class InfoWindow
{
    public static void makeOK(string message, Transform parent)
    {
        GameObject ob = MyWork.loadInstantiateUIStatic("Prefabs/InfoWindow", parent);
        ob.GetComponent<MyWindowCtr>().init("お知らせ", message, "Information", message, SaveData.english, () => { });
    }
}
