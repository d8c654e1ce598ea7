using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main screen: the day's chart round, the balance, the four status bars and the owned properties.
/// </summary>
public class GamePanel : MonoBehaviour
{
    public ComputerPrefab computer;
    public ShouZuPanel shouZuPanel;
    public List<ShuXingPrefab> listShuXing = new List<ShuXingPrefab>();

    [HideInInspector]
    public List<ShangPinPrefab> listMyShangPin = new List<ShangPinPrefab>();//拥有的房产

    public void ShowGamePanel()
    {
        GameManager gameManager = GameManager.gameManagerInstace;
        gameManager.startPanel.gameObject.SetActive(false);
        gameManager.storePanel.gameObject.SetActive(false);
        gameManager.puzzlePanel.gameObject.SetActive(false);
        gameManager.gameoverPanel.gameObject.SetActive(false);

        gameManager.gameState = enGameStatus.Game;
        computer.InitComputer();
        gameManager.moneyPanel.RefreshCurrentMoneyText(CommonDefine.moneyCount);
        // The puzzle deals by the total assets, so they are kept current.
        CommonDefine.RefreshTotalZiChanCount();
        RefreshMyShangPinList();
        foreach (var shuXing in listShuXing)
        {
            shuXing.ShowShuXing();
        }

        gameObject.SetActive(true);

        // Rent is weekly: due on every 7th day until it has been collected on that day.
        if (CommonDefine.currentDayIndex % 7 == 0 && CommonDefine.getZuJinIndex != CommonDefine.currentDayIndex)
        {
            shouZuPanel.ShowShouZuPanel();
        }
    }

    public void DoGameEnd()
    {
        computer.DoComputerEnd();
        GameManager.gameManagerInstace.gameoverPanel.ShowGameoverPanel();
    }

    /// <summary>
    /// A day is over once its chart round has ended: the next day is saved.
    /// </summary>
    public bool CheckThisDayOver()
    {
        if (GameManager.gameManagerInstace.gameState != enGameStatus.GameEnd)
        {
            return false;
        }
        CommonDefine.currentDayIndex++;
        CommonDefine.SaveCurrentDayIndex();
        return true;
    }

    public void RefreshMyShangPinList()
    {
        listMyShangPin.Clear();
        foreach (var shangPin in GameManager.gameManagerInstace.storePanel.listShangPin)
        {
            if (!CommonDefine.ShangPinNeedBuy(shangPin.shangPinIndex))
            {
                listMyShangPin.Add(shangPin);
            }
        }
    }
}
