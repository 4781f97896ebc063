/*
 * 倉庫のデータ(順位報酬で作られるだけで使われない).
 */
public class GarageData
{
}
