/*
 * Builds the end-of-day result panel from shared state in CommonDefine and GameManager.
 * ShowGameoverPanel recomputes total assets and uses them to choose between the day-summary group
 * and the final-ending group. It then colours and titles the panel from the round's win flag and
 * current cash. The day summary offers a rewarded-video bonus of a third of the day's bid amount;
 * its success callback credits cash, hides the button and saves. The other handlers restart after
 * an ending, or return to the game panel after an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameoverPanel : MonoBehaviour
{
    public Image dayBgImage;
    public Text dayText;
    public Text dayTitleText, touRuTitleText, touRuMoneyText;
    public Text shouYiTitleText, shouYiMoneyText;
    public Text totalMoneyTitleText, totalMoneyText;
    public Text rewardButtonText, homeButtonText;
    /// <summary>
    /// Set by ShowPlayingGroup and read by DoReward, so the amount paid is the amount printed on
    /// the button.
    /// </summary>
    long rewardCount;

    public GameObject playingGroupGo, finishiGroupGo;
    public Text finishTitleText, finishiMiaoShuText;
    public Text restartButtonText;




    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowGameoverPanel()
    {
		// Must run first: both the branch below and ShowFinishGroup read totalZiChanCount, and
		// they agree only because it is refreshed here.
		CommonDefine.RefreshTotalZiChanCount();
		// Both bounds are strict, so assets exactly equal to either threshold end the game instead
		// of continuing it.
		if (CommonDefine.totalZiChanCount > CommonDefine.poChanMoneyCount && CommonDefine.totalZiChanCount < CommonDefine.finishiMoneyCount)
		{
			ShowPlayingGroup();

		}
		else
		{
			ShowFinishGroup();
		}
		

		if (GameManager.gameManagerInstace.isWin)
        {
            //成功
            dayBgImage.color = Color.green;
            if (CommonDefine.isChinese)
            {
                // Compares cash on hand, not the total assets refreshed above.
                if (CommonDefine.moneyCount >= 100000000)
                {
                    dayTitleText.text = "我是亿万富翁！";
                }
                else
                {
                    dayTitleText.text = "离亿万富翁又近了一点！";
                }
            }
            else
            {
                if (CommonDefine.moneyCount >= 100000000)
                {
                    dayTitleText.text = "I'm a billionaire！";
                }
                else
                {
                    dayTitleText.text = "It's a little closer to being a billionaire！";
                }
            }
        }
        else
        {
            //失败
            dayBgImage.color = Color.yellow;
            if (CommonDefine.isChinese)
            {
                dayTitleText.text = "想不到韭菜竟然是我~";
            }
            else
            {
                dayTitleText.text = "The clown turned out to be me";
            }

        }

        // Activated last, so the panel appears with its texts already filled in.
        gameObject.SetActive(true);
    }

    void ShowPlayingGroup()
    {
        // Integer division truncates: a bid of 1000 yields 333.
        rewardCount = GameManager.gameManagerInstace.gamePanel.computer.touRuMoneyCount / 3;
        if (CommonDefine.isChinese)
        {
            dayText.text = "第 " + CommonDefine.currentDayIndex.ToString() + " 天";
            touRuTitleText.text = "叫价金额";
            shouYiTitleText.text = "收益";
            totalMoneyTitleText.text = "账户总额";
            rewardButtonText.text = "获取¥ " + CommonDefine.NumberToString(rewardCount);
            homeButtonText.text = "返回";
        }
        else
        {
            dayText.text = "Day " + CommonDefine.currentDayIndex.ToString();
            touRuTitleText.text = "Investment amount";
            shouYiTitleText.text = "profit";
            totalMoneyTitleText.text = "Total account";
            rewardButtonText.text = "Gain¥ " + CommonDefine.NumberToString(rewardCount);
            homeButtonText.text = "Return";
        }

        touRuMoneyText.text = "¥ " + CommonDefine.NumberToString(GameManager.gameManagerInstace.gamePanel.computer.touRuMoneyCount);
        shouYiMoneyText.text = "¥ " + CommonDefine.NumberToString(GameManager.gameManagerInstace.gamePanel.computer.dayYingLiMoneyCount);
        totalMoneyText.text = "¥ " + CommonDefine.NumberToString(CommonDefine.moneyCount);
        // DoReward hides this button after a claim; re-enabling it here makes the bonus available
        // once per showing.
        rewardButtonText.transform.parent.gameObject.SetActive(true);

        playingGroupGo.SetActive(true);
        finishiGroupGo.SetActive(false);
    }

    void ShowFinishGroup()
    {
        // Tests the same total assets as the caller, so each ending gets its own texts.
        if (CommonDefine.totalZiChanCount >= CommonDefine.finishiMoneyCount)
        {
            if (CommonDefine.isChinese)
            {
                finishTitleText.text = "万亿富翁就是我！";
                finishiMiaoShuText.text = "无敌是多么的寂寞~";
                restartButtonText.text = "重新开始";
            }
            else
            {
                finishTitleText.text = "I'm a multimillionaire! ";
                finishiMiaoShuText.text = "How lonely invincible is~";
                restartButtonText.text = "Restart";
            }

        }
        else if (CommonDefine.totalZiChanCount <= CommonDefine.poChanMoneyCount)
        {
            if (CommonDefine.isChinese)
            {
                finishTitleText.text = "破产了！";
                finishiMiaoShuText.text = "不要灰心，人生就是不断地重头再来！";
                restartButtonText.text = "重新开始";
            }
            else
            {
                finishTitleText.text = "I'm broke";
                finishiMiaoShuText.text = "Don't lose heart, life is to start all over again!";
                restartButtonText.text = "Restart";
            }
        }

        playingGroupGo.SetActive(false);
        finishiGroupGo.SetActive(true);
    }

    public void OnRestartButtonClick()
    {
        // Clears the saved progress before the game panel is shown again.
        CommonDefine.DelectGameData();
        GameManager.gameManagerInstace.gamePanel.ShowGamePanel();
    }

    public void OnHomeButtonClick()
    {
        GameManager.gameManagerInstace.ShowChayeAds();
        // The return value is ignored here, whereas the purchase panel uses it to decide whether
        // to call ShowGamePanel.
        GameManager.gameManagerInstace.gamePanel.CheckThisDayOver();
        GameManager.gameManagerInstace.gamePanel.ShowGamePanel();
    }

    public void OnRewardButtonClick()
    {
        // The three callbacks handle a completed video, an unfinished one and no ad being
        // available; only the first pays out.
        AdController.adControllerInsta.ShowRewardBasedVideoAd(new AdCallBack(DoReward), new AdCallBack(DoNotFinishAd), new AdCallBack(DoNoAds));

    }

    void DoReward()
    {
        // Called before moneyCount is increased because MoneyPanel derives the displayed gain from
        // the difference to the stored balance; reversing the two lines would report a gain of
        // zero.
        GameManager.gameManagerInstace.moneyPanel.RefreshCurrentMoneyText(CommonDefine.moneyCount + rewardCount);
        CommonDefine.moneyCount += rewardCount;
        CommonDefine.totalShouRu_GuPiao += rewardCount;
        CommonDefine.SaveMoneyCount();
        // Hides the button so the same bonus cannot be claimed again until the next
        // ShowPlayingGroup.
        rewardButtonText.transform.parent.gameObject.SetActive(false);
        if (CommonDefine.isChinese)
        {
            GameManager.gameManagerInstace.ShowMessage("成功解锁关卡 " + CommonDefine.currentDayIndex.ToString(), false, Vector3.zero);
        }
        else
        {
            GameManager.gameManagerInstace.ShowMessage("unlock the level " + CommonDefine.currentDayIndex.ToString(), false, Vector3.zero);
        }
    }

    void DoNotFinishAd()
    {
        if (CommonDefine.isChinese)
        {
            GameManager.gameManagerInstace.ShowMessage("播放未完成，获取奖励失败！", true, Vector3.zero);
        }
        else
        {
            GameManager.gameManagerInstace.ShowMessage("Play is not completed, failed to get reward！", true, Vector3.zero);
        }
    }

    void DoNoAds()
    {
        if (CommonDefine.isChinese)
        {
            GameManager.gameManagerInstace.ShowMessage("广告没有了！", true, Vector3.zero);
        }
        else
        {
            GameManager.gameManagerInstace.ShowMessage("Failed to get advertisement！", true, Vector3.zero);
        }

    }

}
