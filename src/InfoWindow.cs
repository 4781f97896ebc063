/*
 * A notice with only an OK button: the Prefabs/InfoWindow popup (MyWindowCtr) under parent.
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
