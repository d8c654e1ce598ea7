/*
 * Rent-collection panel. It sums profitPerWeek over the owned items as the estimated rent, then
 * runs a scrollbar that drifts back and forth until the player confirms. The scrollbar value plus
 * 0.5 scales the rent actually paid, so it ranges from half to one and a half times the estimate.
 * Confirming stops the drift, adds the rent to the saved money and income total, records the
 * current day as collected, and hides the panel two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ShouZuPanel : MonoBehaviour
{
    public Text titleText;
    public Text shangPinCountText;
    public Text yuGuZuJinText;
    public Text currentZuJinText;

    private long totalZuJin;
    private long currentZuJin;

    public Scrollbar bar;
    private float minX = 0.5f;
    private float maxX = 1.5f;
    private float currenBiLi;

    private Coroutine barMoveCor;
    private bool isShowBarMove;

    public GameObject queDingButtonGo;

    public void ShowShouZuPanel()
    {
        totalZuJin = 0;
        foreach (var item in GameManager.gameManagerInstace.gamePanel.listMyShangPin)
        {
            totalZuJin += item.thisShangPinData.profitPerWeek;
        }

        if (CommonDefine.isChinese)
        {
            titleText.text = "收租啦！";
            shangPinCountText.text = "拥有的固定资产：" + GameManager.gameManagerInstace.gamePanel.listMyShangPin.Count;
            yuGuZuJinText.text = "预估租金：¥" + CommonDefine.NumberToString(totalZuJin);
        }
        else
        {
            titleText.text = "Rent collection";
            shangPinCountText.text = "Owned fixed assets：" + GameManager.gameManagerInstace.gamePanel.listMyShangPin.Count;
            yuGuZuJinText.text = "Estimated rent：¥" + CommonDefine.NumberToString(totalZuJin);
        }
        currentZuJinText.text = null;

        queDingButtonGo.SetActive(true);

        this.gameObject.SetActive(true);
        ShowBarMoveCor();
    }

    public void OnQueDingButtonClick()
    {
        StopBarMoveCor();
        StartCoroutine(HideShouZuPanelAni());
    }

    IEnumerator HideShouZuPanelAni()
    {
        // The paid amount is whatever OnBarValueChange last put in currentZuJin.
        GameManager.gameManagerInstace.moneyPanel.RefreshCurrentMoneyText(CommonDefine.TryLong(CommonDefine.moneyCount + currentZuJin));
        CommonDefine.TryLong(CommonDefine.moneyCount = CommonDefine.moneyCount + currentZuJin);
        CommonDefine.totalShouRu_MaiMai += currentZuJin;
        CommonDefine.SaveMoneyCount();
        // The day is saved as collected along with the money.
        CommonDefine.SaveGetZuJinIndex(CommonDefine.currentDayIndex);
        Debug.Log("第" + CommonDefine.currentDayIndex + "天，确认收租");

        queDingButtonGo.SetActive(false);
        yield return new WaitForSeconds(2);
        this.gameObject.SetActive(false);
    }

    public void OnBarValueChange()
    {
        // For example, a bar value of 0.8 gives 1.3, so an estimate of 1000 pays 1300. A value of
        // 0 pays 500 and a value of 1 pays 1500.
        currenBiLi = bar.value + minX;
        currentZuJin = (long)(currenBiLi * totalZuJin);

        if (CommonDefine.isChinese)
        {
            currentZuJinText.text = "实收租金：¥" + CommonDefine.NumberToString(currentZuJin);
        }
        else
        {
            currentZuJinText.text = "Actual rent：¥" + CommonDefine.NumberToString(currentZuJin);
        }
    }

    private void ShowBarMoveCor()
    {
        if (barMoveCor != null)
        {
            StopBarMoveCor();
        }

        isShowBarMove = true;
        // The bar starts at the midpoint, which pays exactly the estimate.
        bar.value = 0.5f;
        barMoveCor = StartCoroutine(barMoveAni());
    }

    private void StopBarMoveCor()
    {
        if (barMoveCor != null)
        {
            // Clearing the flag makes both loops in barMoveAni stop, even if StopCoroutine were
            // not reached.
            isShowBarMove = false;
            StopCoroutine(barMoveCor);
        }
    }

    /// <summary>
    /// Alternates between heading for 1 and 0; each leg lasts a random 0.5 to 1.5 seconds
    /// (RandomInt(5, 15) / 10).
    /// </summary>
    IEnumerator barMoveAni()
    {
        bool isUp = false;
        float targetValue = 0;
        float speed = 1.5f;

        while (isShowBarMove)
        {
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
            float limitTime = CommonDefine.RandomInt(5, 15) / 10f;
            while (isShowBarMove)
            {
                yield return new WaitForEndOfFrame();

                // Each frame closes about 1.5 * deltaTime of the remaining gap, so within one leg
                // the bar approaches its target but seldom reaches it.
                bar.value = Mathf.Lerp(bar.value, targetValue, speed * Time.deltaTime);

                if (Time.time - startTime >= limitTime) break;
            }
            Debug.Log("targetValue = " + targetValue + "; limitTime = " + limitTime);
        }
    }
}
