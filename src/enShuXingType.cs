public enum enShuXingType
{
    //心情
    Happiness,
    //健康
    Health,
    //安全
    Safe,
    //名誉
    Reputation,
}
