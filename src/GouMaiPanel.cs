/*
 * Runs the buy and sell dialog for one shop item. ShowGouMaiPanel remembers the item and its
 * price, then opens the buy group or the sell group depending on whether the item still needs
 * buying. Buying charges the full price at once, or 90% of it after a completed rewarded video.
 * Selling shows a scrollbar that a coroutine swings back and forth. The bar position sets a price
 * between 90% and 110% of the purchase price, and pressing sell stops the bar and books the price
 * it shows. Each transaction updates the money display before changing and saving
 * CommonDefine.moneyCount, then refreshes the item and the game panel's list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class GouMaiPanel : MonoBehaviour
{

    public Text priceText, zuJinText;
    public Text totalPriceButtonText, offPriceButtonText;
    public Text offText;
    /// <summary>
    /// The item the dialog was last opened for; every handler below reads it, so ShowGouMaiPanel
    /// must run before any button is used.
    /// </summary>
    ShangPinPrefab thisShangPin;

    public Image maiRuShangPinImage, maiChuShangPinImage;
    /// <summary>
    /// Half-width of the sell price band as a fraction of the purchase price: 0.1 gives 0.9x to
    /// 1.1x.
    /// </summary>
    float priceChangeBiLi = 0.1f;//价位变动幅度


    long totalPrice;//全价
    long offPrice;//折扣价格

    //买入panel
    public GameObject maiRuGroupGo, maiChuGroupGo;

    //卖出
    public Scrollbar bar;
    float currenBiLi;
    /// <summary>
    /// Sell price last computed by OnBarValueChange and credited by HideMaiChuGroupAni.
    /// </summary>
    long currentPrice;

    public Text maiRuPriceText, maiChuPriceText;
    Coroutine barMoveCor;
    /// <summary>
    /// Loop condition for both loops in barMoveAni; StopBarMoveCor clears it.
    /// </summary>
    bool isShowBarMove;

    public GameObject queDingMaiChuButtonGo;
    public Text queDingMaiChuButtonText;



    public void ShowGouMaiPanel(ShangPinPrefab shangPin)
    {
        thisShangPin = shangPin;
        // The stored price serves both as the buy price and as the reference for the sell range.
        totalPrice = shangPin.thisShangPinData.jiaGe;

        // Activated before the group setup because the sell group starts a coroutine, and Unity
        // cannot start coroutines on an inactive object.
        gameObject.SetActive(true);

        if (thisShangPin.isNeedBuy)
        {
            ShowMaiRuGroup();
        }
        else
        {
            ShowMaiChuGroup();
        }


    }

    void ShowMaiRuGroup()
    {
        maiRuGroupGo.SetActive(true);
        maiChuGroupGo.SetActive(false);
        // Truncated toward zero: a price of 1000 becomes 900.
        offPrice = (long)(totalPrice * 0.9f);
        if (CommonDefine.isChinese)
        {
            priceText.text = "价格：" + CommonDefine.NumberToString(totalPrice);
            zuJinText.text = "获取租金：" + CommonDefine.NumberToString(thisShangPin.thisShangPinData.profitPerWeek) + "/周";
            totalPriceButtonText.text = "全价购买";
            offPriceButtonText.text = "¥" + CommonDefine.NumberToString(offPrice);
            offText.text = "九折";
        }
        else
        {
            priceText.text = "Price：" + CommonDefine.NumberToString(totalPrice);
            zuJinText.text = "Get rent：" + CommonDefine.NumberToString(thisShangPin.thisShangPinData.profitPerWeek) + "/week";
            totalPriceButtonText.text = "Full price purchase";
            offPriceButtonText.text = "¥" + CommonDefine.NumberToString(offPrice);
            offText.text = "10% off";
        }
        InitZhanShiTuSize(maiRuShangPinImage, 200);
    }

    void ShowMaiChuGroup()
    {
        maiRuGroupGo.SetActive(false);
        maiChuGroupGo.SetActive(true);
        // Re-shown because a previous sale hid it.
        queDingMaiChuButtonGo.SetActive(true);
        if (CommonDefine.isChinese)
        {
            maiRuPriceText.text = "买入花费：¥" + CommonDefine.NumberToString(totalPrice);
            queDingMaiChuButtonText.text = "卖";
        }
        else
        {
            maiRuPriceText.text = "Buying price：¥" + CommonDefine.NumberToString(totalPrice);
            queDingMaiChuButtonText.text = "Sell";
        }

        InitZhanShiTuSize(maiChuShangPinImage, 130);
        // Restarts the bar from the middle, which corresponds to the purchase price.
        ShowBarMoveCor();
    }

    public void OnTotalPriceButtonClick()
    {
        if (CommonDefine.moneyCount >= totalPrice)
        {
            // The display is updated before the deduction because MoneyPanel computes the change
            // against the stored balance.
            GameManager.gameManagerInstace.moneyPanel.RefreshCurrentMoneyText(CommonDefine.moneyCount - totalPrice);
            CommonDefine.moneyCount -= totalPrice;
            CommonDefine.SaveMoneyCount();
            // Persists ownership, then redraws the item and the owned-items list.
            CommonDefine.SetBuyShangPinIndex(thisShangPin.shangPinIndex);
            thisShangPin.ShowShangPin();
            GameManager.gameManagerInstace.gamePanel.RefreshMyShangPinList();
            gameObject.SetActive(false);
        }
        else
        {
            if (CommonDefine.isChinese)
            {
                GameManager.gameManagerInstace.ShowMessage("钱不够啊！", true, transform.position);
            }
            else
            {
                GameManager.gameManagerInstace.ShowMessage("Not enough money！", true, transform.position);
            }

        }
    }

    public void OnOffPriceButtonClick()
    {
        // Funds are checked before the ad plays; DoReward deducts offPrice only after the video
        // completes.
        if (CommonDefine.moneyCount >= offPrice)
        {
            AdController.adControllerInsta.ShowRewardBasedVideoAd(new AdCallBack(DoReward), new AdCallBack(DoNotFinishAd), new AdCallBack(DoNoAds));
        }
        else
        {
            if (CommonDefine.isChinese)
            {
                GameManager.gameManagerInstace.ShowMessage("钱不够啊！", true, transform.position);
            }
            else
            {
                GameManager.gameManagerInstace.ShowMessage("Not enough money！", true, transform.position);
            }
        }
    }

    void DoReward()
    {
        // Same order as the full-price path: display first, then deduct.
        GameManager.gameManagerInstace.moneyPanel.RefreshCurrentMoneyText(CommonDefine.moneyCount - offPrice);
        CommonDefine.moneyCount -= offPrice;
        CommonDefine.SaveMoneyCount();
        CommonDefine.SetBuyShangPinIndex(thisShangPin.shangPinIndex);
        thisShangPin.ShowShangPin();
        GameManager.gameManagerInstace.gamePanel.RefreshMyShangPinList();
        if (CommonDefine.isChinese)
        {
            GameManager.gameManagerInstace.ShowMessage("购买成功 ", false, Vector3.zero);
        }
        else
        {
            GameManager.gameManagerInstace.ShowMessage("Successful purchase ", false, Vector3.zero);
        }

        gameObject.SetActive(false);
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

    public void OnHideGouMaiPanelButtonClick()
    {
        gameObject.SetActive(false);
        // The game panel is re-shown only when CheckThisDayOver returns true; otherwise the dialog
        // just closes.
        if (GameManager.gameManagerInstace.gamePanel.CheckThisDayOver())
        {
            GameManager.gameManagerInstace.gamePanel.ShowGamePanel();
        }
    }

    public void OnQueDingMaiChuButtonClick()
    {
        // Stopping the bar first freezes currentPrice at the value now displayed.
        StopBarMoveCor();
        StartCoroutine(HideMaiChuGroupAni());
        GameManager.gameManagerInstace.ShowChayeAds();
    }
    IEnumerator HideMaiChuGroupAni()
    {
        // The display update comes before the credit so MoneyPanel sees the gain;
        // CommonDefine.TryLong is applied to the sum in both lines.
        GameManager.gameManagerInstace.moneyPanel.RefreshCurrentMoneyText(CommonDefine.TryLong(CommonDefine.moneyCount + currentPrice));
        CommonDefine.TryLong(CommonDefine.moneyCount += currentPrice);
        // Records the profit or loss against the purchase price: bought for 2000 and sold for 2100
        // adds 100; sold for 1800 adds -200.
        CommonDefine.totalShouRu_MaiMai += currentPrice - totalPrice;
        CommonDefine.SaveMoneyCount();
        // Returns the item to the buyable state, so the next opening shows the buy group.
        CommonDefine.SetShangPinIndexNeedBuy(thisShangPin.shangPinIndex);
        thisShangPin.ShowShangPin();
        Debug.Log("商品：" + thisShangPin.shangPinIndex.ToString() + "已卖出");
        GameManager.gameManagerInstace.gamePanel.RefreshMyShangPinList();
        // Hides the sell button so the sale cannot be booked twice while the dialog stays open.
        queDingMaiChuButtonGo.SetActive(false);

        yield return new WaitForSeconds(1f);
    }
    public void OnBarValueChange()
    {
        // Maps the bar's 0..1 linearly onto 0.9..1.1. A value of 0.75 gives 1 + 0.25*0.1/0.5 =
        // 1.05, so a 2000 item sells for 2100; a value of 0.5 gives the purchase price.
        currenBiLi = 1 + (bar.value - 0.5f) * priceChangeBiLi / 0.5f;
        // The float product is truncated to a whole amount.
        currentPrice = (long)(currenBiLi * totalPrice);
        if (CommonDefine.isChinese)
        {
            maiChuPriceText.text = "卖出价格：¥" + CommonDefine.NumberToString(currentPrice);
        }
        else
        {
            maiChuPriceText.text = "Selling price：¥" + CommonDefine.NumberToString(currentPrice);
        }

    }

    void ShowBarMoveCor()
    {
        // Stops any earlier swing so two coroutines never drive the bar at once.
        if (barMoveCor != null)
        {
            StopBarMoveCor();
        }

        isShowBarMove = true;
        bar.value = 0.5f;
        barMoveCor = StartCoroutine(barMoveAni());
    }

    void StopBarMoveCor()
    {
        if (barMoveCor != null)
        {
            isShowBarMove = false;
            StopCoroutine(barMoveCor);
        }
    }


    IEnumerator barMoveAni()
    {
        bool isUp = false;
        float targetValue = 0;
        float speed = 1.5f;
        while (isShowBarMove)
        {
            // Each outer pass flips direction, so the first leg heads to 1 and the next to 0.
            isUp = !isUp;
            if (isUp)
            {
                targetValue = 1;
            }
            else
            {
                targetValue = 0;
            }

            float startTime = Time.time;
            // Leg length is RandomInt(5, 15) scaled by a tenth; for example, 12 gives 1.2 seconds.
            float limitTime = CommonDefine.RandomInt(5, 15) / 10f;
            while (isShowBarMove)
            {
                yield return new WaitForEndOfFrame();

                // Moves a fraction of the remaining distance each frame. At 60 fps the factor is
                // 1.5/60 = 0.025, so the bar eases and may turn before reaching the end.
                bar.value = Mathf.Lerp(bar.value, targetValue, (speed * Time.deltaTime));

                // A leg ends when its time runs out, not when the bar reaches the target.
                if (Time.time - startTime >= limitTime)
                {
                    break;
                }
            }
        }

    }
    /// <summary>
    /// 初始化展示图的大小：sprite必须要能显示
    /// </summary>
    void InitZhanShiTuSize(Image image, float imageHeight)
    {
        image.sprite = thisShangPin.thisImage.sprite;
        // Keeps the texture's aspect ratio at the given height: a 300x200 texture at height 200
        // becomes 300 wide. It uses the whole texture's dimensions.
        float imageWidth = imageHeight * thisShangPin.thisImage.sprite.texture.width / thisShangPin.thisImage.sprite.texture.height;
        image.rectTransform.sizeDelta = new Vector2(imageWidth, imageHeight);
    }
}
