/// <summary>
/// Arguments of HRLogicBag.GetListBagData: which list (goods or treasures) and which view
/// (2 is the sell view).
/// </summary>
public static class UnitManager
{
    public enum BAGDATATYPE
    {
        GoodsData = 1,
        TreasureData = 2
    }

    public enum BAGTYPE
    {
        Equipment = 2
    }
}
