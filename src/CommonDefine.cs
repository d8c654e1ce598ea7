/*
 * Keeps the game's state in static fields that every script reads and writes directly, and
 * persists it through PlayerPrefs: long values go as strings because PlayerPrefs stores only int,
 * float and string, while day counters go as ints. LoadGameData must run before anything reads the
 * fields. After a change, callers save with the matching method, since each one writes only its
 * own keys. Property ownership lives only in PlayerPrefs flags, from which RefreshTotalZiChanCount
 * derives the total assets.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's data and its saves, over PlayerPrefs.
/// </summary>
public static class CommonDefine
{
    public static bool isChinese;

    public static long moneyCount;//余额
    public static int currentDayIndex;//第几天
    public static long totalShouRu_GuPiao;//股票收入
    public static long totalShouRu_MaiMai;//房产买卖和租金收入
    public static long totalShouRu_LiCai;//理财收入
    public static long totalZiChanCount;//总资产：余额 + 买下的房产
    public static int getZuJinIndex;//上次收租的那一天

    public static int happinessCount, healthCount, safeCount, reputationCount;

    public static long poChanMoneyCount = 1000;//破产线
    public static long finishiMoneyCount = 1000000000000;//万亿

    //商店里的房产：价格和每周租金
    public static ShangPinData[] shangPinDatas =
    {
        new ShangPinData { jiaGe = 3000, profitPerWeek = 100 },
        new ShangPinData { jiaGe = 6000, profitPerWeek = 200 },
        new ShangPinData { jiaGe = 20000, profitPerWeek = 700 },
        new ShangPinData { jiaGe = 100000, profitPerWeek = 3500 },
        new ShangPinData { jiaGe = 1000000, profitPerWeek = 35000 },
        new ShangPinData { jiaGe = 10000000, profitPerWeek = 350000 },
        new ShangPinData { jiaGe = 100000000, profitPerWeek = 3500000 },
        new ShangPinData { jiaGe = 1000000000, profitPerWeek = 35000000 },
    };

    /// <summary>
    /// Reads the saves; where nothing is saved, the values of a new game.
    /// </summary>
    public static void LoadGameData()
    {
        moneyCount = long.Parse(PlayerPrefs.GetString("moneyCount", "10000"));
        currentDayIndex = PlayerPrefs.GetInt("currentDayIndex", 1);
        totalShouRu_GuPiao = long.Parse(PlayerPrefs.GetString("totalShouRu_GuPiao", "0"));
        totalShouRu_MaiMai = long.Parse(PlayerPrefs.GetString("totalShouRu_MaiMai", "0"));
        totalShouRu_LiCai = long.Parse(PlayerPrefs.GetString("totalShouRu_LiCai", "0"));
        getZuJinIndex = PlayerPrefs.GetInt("getZuJinIndex", 0);
        // The four status values are never saved, so every load resets them to 100.
        happinessCount = healthCount = safeCount = reputationCount = 100;
        RefreshTotalZiChanCount();
    }

    public static void SaveMoneyCount()
    {
        // Only the balance and the income totals are written here; the day and the rent day have
        // their own save methods.
        PlayerPrefs.SetString("moneyCount", moneyCount.ToString());
        PlayerPrefs.SetString("totalShouRu_GuPiao", totalShouRu_GuPiao.ToString());
        PlayerPrefs.SetString("totalShouRu_MaiMai", totalShouRu_MaiMai.ToString());
        PlayerPrefs.SetString("totalShouRu_LiCai", totalShouRu_LiCai.ToString());
    }

    public static void SaveCurrentDayIndex()
    {
        PlayerPrefs.SetInt("currentDayIndex", currentDayIndex);
    }

    public static void SaveGetZuJinIndex(int dayIndex)
    {
        getZuJinIndex = dayIndex;
        PlayerPrefs.SetInt("getZuJinIndex", dayIndex);
    }

    public static bool ShangPinNeedBuy(int index)
    {
        // A missing key reads as 0, so in a new save every property is still to be bought.
        return PlayerPrefs.GetInt("ShangPin" + index, 0) == 0;
    }

    public static void SetBuyShangPinIndex(int index)
    {
        PlayerPrefs.SetInt("ShangPin" + index, 1);
    }

    public static void SetShangPinIndexNeedBuy(int index)
    {
        PlayerPrefs.SetInt("ShangPin" + index, 0);
    }

    public static ShangPinData GetShangPinConfigData(int index)
    {
        // An index outside 0 to 7 throws, as the array has eight entries.
        return shangPinDatas[index];
    }

    public static void RefreshTotalZiChanCount()
    {
        totalZiChanCount = moneyCount;
        for (int i = 0; i < shangPinDatas.Length; i++)
        {
            if (!ShangPinNeedBuy(i))
            {
                // With a balance of 10000 and properties 0 and 2 bought, total assets are 10000 +
                // 3000 + 20000 = 33000.
                totalZiChanCount += shangPinDatas[i].jiaGe;
            }
        }
    }

    public static void DelectGameData()
    {
        // This also clears every ownership flag, so the reload gives a new game: balance 10000,
        // day 1, nothing owned.
        PlayerPrefs.DeleteAll();
        LoadGameData();
    }

    /// <summary>
    /// Thousands separated: 1234567 gives 1,234,567 and -2500 gives -2,500.
    /// </summary>
    public static string NumberToString(long count)
    {
        return count.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Money arithmetic that overflowed wraps negative; it is held at long.MaxValue.
    /// </summary>
    public static long TryLong(long count)
    {
        return count < 0 ? long.MaxValue : count;
    }

    /// <summary>
    /// A random int from min to max, both included.
    /// </summary>
    public static int RandomInt(int min, int max)
    {
        // Random.Range for ints leaves max out, hence the +1: RandomInt(1, 6) gives 1 to 6.
        return Random.Range(min, max + 1);
    }
}
