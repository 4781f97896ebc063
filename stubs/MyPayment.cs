// Stand-in for the old i-mode billing call (used only by HomeMedal, which nothing constructs): the
// purchase site is not to be had, so every purchase is answered unpaid.
public class MyPayment
{
    public bool buy(int yen, string title, int medals, int productNo)
    {
        return false;
    }
}
