/// <summary>
/// Byte-backed, so members number 0, 1, 2 in order.
/// </summary>
public enum enShiChangState:byte
{
    /// <summary>
    /// Default value zero reads as Normal.
    /// </summary>
    Normal,
    //牛逼
    NiuShi,
    //熊样
    XiongShi,
}
