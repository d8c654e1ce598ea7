/// <summary>
/// One property of the store.
/// </summary>
public class ShangPinData
{
    public long jiaGe;//价格
    public long profitPerWeek;//每周租金
}
