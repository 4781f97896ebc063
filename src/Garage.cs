/*
 * 倉庫(順位報酬で作られるだけで使われない).
 */
public class Garage
{
    public class ItemData
    {
    }
}
