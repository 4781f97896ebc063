/*
 * Shows one product's title and price in a shop row. It passes the row's button, the click
 * callback and the row index to MyWork.setButtonClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyPurchaseUIItem : MonoBehaviour
{
    public Text text_name;
    public Text text_price;
    public Button button;
    int index = -1;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void init(string name, string price,int index, MyWork.ClickMethodInt button)
    {
        text_name.text = name;
        text_price.text = price;
        this.index = index;
        MyWork k = new MyWork();
        k.setButtonClick(this.button, button, this.index);
    }
}
