/// <summary>
/// The state of the day's round; only GameEnd lets the day advance.
/// </summary>
public enum enGameStatus
{
    Game,
    //当天的K线结束
    GameEnd,
}
