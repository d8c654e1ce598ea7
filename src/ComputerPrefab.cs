/*
 * Runs a stock-trading minigame on an in-game computer screen, where the player stakes part of the
 * saved money and trades against a wandering ZhiZhenPrefab pointer. InitComputer resets the state,
 * spawns a fresh pointer and hides the screen. ShowComputer then shows the stake choice, and
 * OnChoseTouZiBiLiButtonClick sets the stake and calls DoComputerStart, which holds the stake back
 * from the shown balance and starts the pointer. Each buy records the pointer's height, and each
 * sell scales currentGuPiaoMoney by how far the pointer has moved since. DoComputerEnd closes any
 * open position, sets isWin and saves the new money total.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ComputerPrefab : MonoBehaviour
{
    [HideInInspector]
    public long touRuMoneyCount;//总投入
    /// <summary>
    /// Money kept outside the stake. DoComputerStart sets it to moneyCount minus the stake, and
    /// DoComputerEnd adds it to the stake's final value.
    /// </summary>
    private long ShengYuMoneyCount;//余额
    [HideInInspector]
    public long currentGuPiaoMoney;//当前总资金（股票）
    public Text currentGuPiaoMoneyText;
    public Text yingLiBiLiText;

    public Text allInText;

    public Transform buyPiontLineTra;

    public Transform computerScreenTra;
    public ZhiZhenPrefab zhiZhenPrefab;
    [HideInInspector]
    public ZhiZhenPrefab zhiZhen;
    /// <summary>
    /// Pointer local Y at the last buy. The next sell compares the pointer's Y against it.
    /// </summary>
    private float buyPointCount;
    private float sellPointCount;

    public Text tiShiText;
    public Coroutine tiShiCor;

    public GameObject computerStartGroupGo;
    public GameObject computerGameGroupGo;

    private float dayYingLiBiLi;
    [HideInInspector]
    public long dayYingLiMoneyCount;

    /// <summary>
    /// True between a buy and its sell. Both click handlers check it, so buys and sells must
    /// alternate.
    /// </summary>
    private bool isBuying;
    public Image buyButtonImage;
    public Image sellButtonImage;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitComputer()
    {
        touRuMoneyCount = 0;
        currentGuPiaoMoney = 0;
        dayYingLiBiLi = 0;
        isBuying = false;
        RefreshZiJinGroup();

        buyButtonImage.gameObject.SetActive(false);
        sellButtonImage.gameObject.SetActive(false);
        buyButtonImage.color = Color.grey;
        sellButtonImage.color = Color.grey;

        buyPiontLineTra.gameObject.SetActive(false);

        computerStartGroupGo.SetActive(false);
        computerGameGroupGo.SetActive(false);

        if (CommonDefine.isChinese)
        {
            allInText.text = "满仓";
        }
        else
        {
            allInText.text = "All In";
        }

        // DestroyImmediate removes the old pointer at once, so only the new instance stays under
        // computerScreenTra.
        if(zhiZhen != null)  DestroyImmediate(zhiZhen.gameObject);
        zhiZhen = Instantiate(zhiZhenPrefab, computerScreenTra);
        zhiZhen.InitZhiZhen();

        // The screen stays hidden until ShowComputer is called.
        this.gameObject.SetActive(false);
    }

    public void ShowComputer()
    {
        this.gameObject.SetActive(true);
        computerStartGroupGo.SetActive(true);
        RefreshZiJinGroup();
    }

    public void DoComputerStart()
    {
        computerStartGroupGo.SetActive(false);
        computerGameGroupGo.SetActive(true);

        buyButtonImage.gameObject.SetActive(true);
        sellButtonImage.gameObject.SetActive(true);
        buyButtonImage.color = Color.green;

        RefreshZiJinGroup();

        // The displayed balance leaves out the stake for the whole round; only the remainder is
        // shown.
        GameManager.gameManagerInstace.moneyPanel.RefreshCurrentMoneyText(CommonDefine.moneyCount - touRuMoneyCount);
        ShengYuMoneyCount = CommonDefine.moneyCount - touRuMoneyCount;

        zhiZhen.ShowZhiZhen();
    }

    public void DoComputerEnd()
    {
        // An open position is sold at the pointer's current height before the profit is taken.
        // That sell only happens while gameState is still Game.
        if (isBuying)
        {
            OnSellButtonClick();
        }
        buyButtonImage.gameObject.SetActive(false);
        sellButtonImage.gameObject.SetActive(false);

        dayYingLiMoneyCount = currentGuPiaoMoney - touRuMoneyCount;
        // Breaking even counts as a win, since zero profit passes the >= 0 test.
        if (dayYingLiMoneyCount >= 0)
        {
            GameManager.gameManagerInstace.isWin = true;
        }
        else
        {
            GameManager.gameManagerInstace.isWin = false;
        }

        GameManager.gameManagerInstace.moneyPanel.RefreshCurrentMoneyText(CommonDefine.TryLong(ShengYuMoneyCount + currentGuPiaoMoney));
        // The new total is the held-back remainder plus the stake's final value. For example, 750
        // remaining plus 280 from a 250 stake gives 1030.
        CommonDefine.TryLong(CommonDefine.moneyCount = ShengYuMoneyCount + currentGuPiaoMoney);
        CommonDefine.totalShouRu_GuPiao += dayYingLiMoneyCount;
        CommonDefine.SaveMoneyCount();

        currentGuPiaoMoneyText.text = null;
        GameManager.gameManagerInstace.gameState = enGameStatus.GameEnd;

        if (zhiZhen != null) Destroy(zhiZhen.gameObject);
    }

    public void RefreshZiJinGroup()
    {
        currentGuPiaoMoneyText.text = CommonDefine.NumberToString(currentGuPiaoMoney);

        if (touRuMoneyCount == 0)
        {
            dayYingLiBiLi = 0;
        }
        else
        {
            // Percentage change of the stake. For example, an investment of 1000 now worth 1100
            // gives (1100 - 1000) / 1000 * 100 = 10.
            dayYingLiBiLi = (currentGuPiaoMoney - touRuMoneyCount) / (float)touRuMoneyCount * 100f;
        }

        if (dayYingLiBiLi >= 0)
        {
            yingLiBiLiText.color = Color.green;
        }
        else
        {
            yingLiBiLiText.color = Color.red;
        }
        // The cast truncates toward zero, so -0.5% shows as "0%" but stays red, because the colour
        // test uses the unrounded value.
        yingLiBiLiText.text = ((int)dayYingLiBiLi) + "%";
    }

    public void OnChoseTouZiBiLiButtonClick(int index)
    {
        switch (index)
        {
            case 0://1/4
                // Integer division drops the remainder: a balance of 1001 stakes 250.
                touRuMoneyCount = CommonDefine.moneyCount / 4;
                currentGuPiaoMoney = touRuMoneyCount;
                DoComputerStart();
                break;
            case 1://1/2
                touRuMoneyCount = CommonDefine.moneyCount / 2;
                currentGuPiaoMoney = touRuMoneyCount;
                DoComputerStart();
                break;
            case 2://看广告全押
                // The full stake is only set in DoReward after a rewarded ad. The other two
                // callbacks only show a message, so no round starts.
                AdController.adControllerInsta.ShowRewardBasedVideoAd(new AdCallBack(DoReward), new AdCallBack(DoNotFinishAd), new AdCallBack(DoNoAds));
                break;
        }
    }

    private void DoReward()
    {
        currentGuPiaoMoney = touRuMoneyCount = CommonDefine.moneyCount;
        DoComputerStart();
        if (CommonDefine.isChinese)
        {
            GameManager.gameManagerInstace.ShowMessage("满仓投入成功 ", false, Vector3.zero);
        }
        else
        {
            GameManager.gameManagerInstace.ShowMessage("Invest all your money ", false, Vector3.zero);
        }
    }

    private void DoNotFinishAd()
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

    private void DoNoAds()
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

    public void OnBuyButtonClick()
    {
        if (isBuying || GameManager.gameManagerInstace.gameState != enGameStatus.Game) return;

        buyPiontLineTra.gameObject.SetActive(true);
        // The buy line is drawn at the pointer's current height, to mark the entry level.
        buyPiontLineTra.localPosition = new Vector3(0, zhiZhen.transform.localPosition.y, 0);

        buyPointCount = zhiZhen.transform.localPosition.y;
        isBuying = true;
        buyButtonImage.color = Color.grey;
        sellButtonImage.color = Color.green;
    }

    public void OnSellButtonClick()
    {
        if (!isBuying || GameManager.gameManagerInstace.gameState != enGameStatus.Game) return;

        buyPiontLineTra.gameObject.SetActive(false);

        sellPointCount = zhiZhen.transform.localPosition.y;
        float distance = sellPointCount - buyPointCount;
        float length = zhiZhen.zhiZhenMaxY - zhiZhen.zhiZhenMinY;
        // The gain is the vertical move as a fraction of the 515-unit range (235 - (-280)), scaled
        // by 0.1. A rise of 103 gives 103 / 515 * 0.1 = 0.02, and a full-range move is at most
        // ±10%.
        float currentYingLiBileChu100 = distance / length * 0.1f;

        // This compounds onto the stake's current value: 1000 at +0.02 becomes 1020, and the popup
        // shows "2%".
        currentGuPiaoMoney = CommonDefine.TryLong((long)((1 + currentYingLiBileChu100) * currentGuPiaoMoney));
        RefreshZiJinGroup();

        if (currentYingLiBileChu100 >= 0)
        {
            GameManager.gameManagerInstace.ShowMessage((int)(currentYingLiBileChu100 * 100) + "%", false, currentGuPiaoMoneyText.transform.parent.position);
        }
        else
        {
            GameManager.gameManagerInstace.ShowMessage((int)(currentYingLiBileChu100 * 100) + "%", true, currentGuPiaoMoneyText.transform.parent.position);
        }

        isBuying = false;
        buyButtonImage.color = Color.green;
        sellButtonImage.color = Color.grey;
    }
}
