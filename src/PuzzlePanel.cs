/*
 * Runs a sorting puzzle in which blocks of several types are dealt into containers, and the player
 * must gather each type into its own full container. ShowPuzzlePanel clears the previous board and
 * reads difficulty from total assets through InitPuzzleData. It then builds the containers and
 * deals geZiCount blocks of each type among the first chengFangRongQiCount of them, leaving the
 * rest empty as spare room. CheckPass counts full single-type containers and opens the reward
 * group once enough exist. The reward is a share of current cash, paid directly or doubled after a
 * rewarded video; another video adds one spare container per puzzle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PuzzlePanel : MonoBehaviour
{
    public Transform RongQiGridGroupTra;//容器的父物体t
    public PuzzleRongQiPrefab puzzleRongQiPrefab;


    [HideInInspector]
    public List<PuzzleRongQiPrefab> listRongQi = new List<PuzzleRongQiPrefab>();//生成的棋盘

    /// <summary>
    /// Block prefabs indexed by type; the list needs at least chengFangRongQiCount entries because
    /// the deal uses index i for each type.
    /// </summary>
    public List<ZhuanKuaiPrefab> listZhuanKuaiPrefab = new List<ZhuanKuaiPrefab>();//传入的积木

    [HideInInspector]
    public List<ZhuanKuaiPrefab> listZhuanKuai = new List<ZhuanKuaiPrefab>();//积木池

    [HideInInspector]
    private List<PuzzleRongQiPrefab> listChengFangRongQi = new List<PuzzleRongQiPrefab>();//储存的成方的子盘的列表


    int rongQiCount;//需要的棋盘个数
    /// <summary>
    /// Containers beyond this count start empty; for example, 3 containers with 2 to fill leave one
    /// spare.
    /// </summary>
    int chengFangRongQiCount;//需要成方的棋盘个数
    [HideInInspector]
    public int geZiCount;//一个棋盘里面格子个数

    [HideInInspector]
    public float jiangLiBiLi;//奖励金额的比例
    /// <summary>
    /// Set by DoPuzzlePass and paid once by OnQueDingButtonClick, or doubled by DoReward.
    /// </summary>
    long jiangLiCount;//奖励的金额数量

    [HideInInspector]
    public PuzzleRongQiPrefab lastClickRongQi;//最后点击的那个棋盘

    public GameObject passGroupGo;
    public Text passTitleText;
    public Text jiangLiText;
    public Text queDingButtonText, rewardButtonText;
    public GameObject addRongQiButtonGo;

    public GameObject guidGroupGo;
    public Text guidText;

    public void ShowPuzzlePanel()
    {
        passGroupGo.SetActive(false);
        addRongQiButtonGo.SetActive(true);
        guidGroupGo.SetActive(false);
        // Must come before InitPuzzleData and the build loop, so the new containers are not mixed
        // into the old lists.
        DelectPuzzleGameGo();
        InitPuzzleData();
        PuzzleRongQiPrefab tempPreRongQi;
        //创建棋盘
        for (int i = 0; i < rongQiCount; i++)
        {
            CreatRongQiIndex(i);
        }

        //创建储存的钱
        tempPreRongQi = null;
        for (int i = 0; i < chengFangRongQiCount; i++)
        {
            for (int k = 0; k < geZiCount; k++)
            {
                // Candidates exclude the container that took the previous block, so consecutive
                // blocks are spread out. The exclusion is lifted when only one container remains,
                // which keeps the candidate list from being empty.
                List<PuzzleRongQiPrefab> tempList_PreRongQi = new List<PuzzleRongQiPrefab>();//去除上个棋盘的相同棋盘的列表

                //排除上个一样的棋盘
                foreach (var item in listChengFangRongQi)
                {
                    if (item != tempPreRongQi|| listChengFangRongQi.Count==1)
                    {
                        tempList_PreRongQi.Add(item);
                    }

                }

                ZhuanKuaiPrefab tempZhuanKuai = Instantiate(listZhuanKuaiPrefab[i]);//产生存储钱的积木
                PuzzleRongQiPrefab tempCurRongQi = tempList_PreRongQi[CommonDefine.RandomInt(0, tempList_PreRongQi.Count - 1)];//找出随机的成方棋盘
                tempPreRongQi = tempCurRongQi;

                tempCurRongQi.AddZhuanKuai(tempZhuanKuai);

                // A count above geZiCount - 1 means the container is full. Removing it keeps the
                // remaining capacity equal to the blocks still to deal; for example, 2 types x 3
                // cells = 6 blocks fill two 3-cell containers exactly.
                if (tempCurRongQi.listThisRongQiZhuanKuai.Count > geZiCount - 1)//排除成方的棋盘
                {
                    listChengFangRongQi.Remove(tempCurRongQi);
                }
            }
        }

        gameObject.SetActive(true);
    }

    void CreatRongQiIndex(int index)
    {
        PuzzleRongQiPrefab tempPrefab = Instantiate(puzzleRongQiPrefab, RongQiGridGroupTra);
        tempPrefab.gameObject.name = "RongQi " + index.ToString();
        tempPrefab.ShutFullTeXiao();
        listRongQi.Add(tempPrefab);
        // The prefab carries a fixed set of cells, and those past geZiCount are hidden; six cells
        // with geZiCount 4 hide indexes 4 and 5.
        for (int k = geZiCount; k < tempPrefab.listRongQiGeZi.Count; k++)
        {
            tempPrefab.listRongQiGeZi[k].gameObject.SetActive(false);
        }
        // Only the first chengFangRongQiCount containers take part in the deal; a container added
        // later through DoAddRongQi gets an index past that range.
        if (index < chengFangRongQiCount)//储存可以成方的棋盘
        {
            listChengFangRongQi.Add(tempPrefab);
        }
    }


    //清除游戏内的棋盘和成方的棋盘
    void DelectPuzzleGameGo()
    {
        listChengFangRongQi.Clear();
        listRongQi.Clear();
        listZhuanKuai.Clear();
        lastClickRongQi = null;

        Debug.Log("子物体数量：" + RongQiGridGroupTra.childCount.ToString());

        // The child count is captured once and child 0 is destroyed each time; DestroyImmediate
        // removes it at once, so the next child shifts to index 0.
        for (int i = RongQiGridGroupTra.childCount, k = 0; k < i; k++)
        {
            DestroyImmediate(RongQiGridGroupTra.GetChild(0).gameObject);
        }
    }

    public void CheckPass()
    {
        int tempZhengFangRongQiNum = 0;
        foreach (var rongqi in listRongQi)
        {
            int tempZhuanKuaiIndexNum = 0;//各格子类型是否统一
            // Only full containers are examined; a partly filled one keeps the counter at zero.
            if (rongqi.listThisRongQiZhuanKuai.Count == geZiCount)//是否填满格子
            {
                // The first block's type is the reference that all others must match.
                int i = rongqi.listThisRongQiZhuanKuai[0].zhuanKuaiIndex;

                foreach (var zhuankuai in rongqi.listThisRongQiZhuanKuai)
                {
                    if (zhuankuai.zhuanKuaiIndex == i)//格子类型是否统一
                    {
                        tempZhuanKuaiIndexNum++;
                    }
                }
            }

            // For example, with geZiCount 3 and types 1, 1, 2, the count is 2, so the container is
            // not complete.
            if (tempZhuanKuaiIndexNum == geZiCount)
            {
                tempZhengFangRongQiNum++;
                // Every container is re-marked on each check, so one that stops being complete
                // loses its effect.
                rongqi.ShowFullTeXiao();
            }
            else
            {
                rongqi.ShutFullTeXiao();
            }
        }

        //成方
        if (tempZhengFangRongQiNum == chengFangRongQiCount)
        {
            Debug.Log("过关了");
            DoPuzzlePass();
        }
    }




    public void OnQueDingButtonClick()
    {
        // The display is updated before the credit so MoneyPanel sees the gain.
        GameManager.gameManagerInstace.moneyPanel.RefreshCurrentMoneyText(CommonDefine.moneyCount + jiangLiCount);
        CommonDefine.moneyCount += jiangLiCount;
        CommonDefine.totalShouRu_LiCai += jiangLiCount;
        CommonDefine.SaveMoneyCount();

        GameManager.gameManagerInstace.ShowChayeAds();

        GameManager.gameManagerInstace.gamePanel.CheckThisDayOver();
        GameManager.gameManagerInstace.gamePanel.ShowGamePanel();
    }

    public void OnRewardButtonClick()
    {
        AdController.adControllerInsta.ShowRewardBasedVideoAd(new AdCallBack(DoReward), new AdCallBack(DoNotFinishAd), new AdCallBack(DoNoAds));
    }

    public void OnAddRongQiButtonClick()
    {
        AdController.adControllerInsta.ShowRewardBasedVideoAd(new AdCallBack(DoAddRongQi), new AdCallBack(DoNotFinishAd), new AdCallBack(DoNoAds));
    }

    public void OnReturnButtonClick()
    {
        GameManager.gameManagerInstace.ShowChayeAds();
        GameManager.gameManagerInstace.gamePanel.ShowGamePanel();
    }

    void DoReward()
    {
        // Pays twice the amount shown on the pass screen.
        GameManager.gameManagerInstace.moneyPanel.RefreshCurrentMoneyText(CommonDefine.moneyCount + jiangLiCount * 2);
        CommonDefine.moneyCount += jiangLiCount * 2;
        CommonDefine.totalShouRu_LiCai += jiangLiCount * 2;
        CommonDefine.SaveMoneyCount();

        GameManager.gameManagerInstace.gamePanel.CheckThisDayOver();
        GameManager.gameManagerInstace.gamePanel.ShowGamePanel();
        if (CommonDefine.isChinese)
        {
            GameManager.gameManagerInstace.ShowMessage("成功获得双倍奖励~ ", false, Vector3.zero);
        }
        else
        {
            GameManager.gameManagerInstace.ShowMessage("Double reward for success ", false, Vector3.zero);
        }
    }

    void DoAddRongQi()
    {

        // Uses the current count as the index, so the name continues the sequence and the
        // container stays out of the deal list.
        CreatRongQiIndex(listRongQi.Count);

        // Hidden to allow one extra container per puzzle; ShowPuzzlePanel re-enables it.
        addRongQiButtonGo.SetActive(false);
        if (CommonDefine.isChinese)
        {
            GameManager.gameManagerInstace.ShowMessage("创建钱箱成功~ ", false, Vector3.zero);
        }
        else
        {
            GameManager.gameManagerInstace.ShowMessage("Cash box created successfully ", false, Vector3.zero);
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

    public void DoPuzzlePass()
    {
        // Based on cash on hand, not total assets: a ratio of 0.1 and 10000 cash give 1000, with
        // 2000 offered for the video.
        jiangLiCount = (long)(jiangLiBiLi * CommonDefine.moneyCount);
        if (CommonDefine.isChinese)
        {
            passTitleText.text = "完成了！";
            jiangLiText.text = "获得理财金：¥ " + CommonDefine.NumberToString(jiangLiCount);
            queDingButtonText.text = "确定";
            rewardButtonText.text = "¥ " + CommonDefine.NumberToString(jiangLiCount * 2);
        }
        else
        {
            passTitleText.text = "Pass！";
            jiangLiText.text = "Get money：¥ " + CommonDefine.NumberToString(jiangLiCount);
            queDingButtonText.text = "Get";
            rewardButtonText.text = "¥ " + CommonDefine.NumberToString(jiangLiCount * 2);
        }


        guidGroupGo.SetActive(false);
        passGroupGo.SetActive(true);
    }





    void InitPuzzleData()
    {
        // Tiers by total assets: higher assets bring more containers and cells and a lower reward
        // ratio.
        if (CommonDefine.totalZiChanCount <= 12000)
        {
            rongQiCount = 3;
            chengFangRongQiCount = 2;
            geZiCount = 3;
            // The ratio is in hundredths; for example, RandomInt returning 10 gives 0.10.
            jiangLiBiLi = CommonDefine.RandomInt(8, 12) / 100f;
        }
        else if (CommonDefine.totalZiChanCount > 12000 && CommonDefine.totalZiChanCount <= 20000)
        {
            rongQiCount = 5;
            chengFangRongQiCount = 3;
            geZiCount = 4;
            jiangLiBiLi = CommonDefine.RandomInt(7, 11) / 100f;
        }
        else if (CommonDefine.totalZiChanCount > 20000 && CommonDefine.totalZiChanCount <= 50000)
        {
            rongQiCount = 6;
            chengFangRongQiCount = 4;
            geZiCount = 4;
            jiangLiBiLi = CommonDefine.RandomInt(6, 10) / 100f;
        }
        else if (CommonDefine.totalZiChanCount > 50000 && CommonDefine.totalZiChanCount <= 100000)
        {
            rongQiCount = 6;
            chengFangRongQiCount = 4;
            geZiCount = 6;
            jiangLiBiLi = CommonDefine.RandomInt(5, 9) / 100f;
        }
        else if (CommonDefine.totalZiChanCount > 100000 && CommonDefine.totalZiChanCount <= 500000)
        {
            rongQiCount = 7;
            chengFangRongQiCount = 4;
            geZiCount = 6;
            jiangLiBiLi = CommonDefine.RandomInt(4, 8) / 100f;
        }
        else if (CommonDefine.totalZiChanCount > 500000 && CommonDefine.totalZiChanCount <= 1000000)
        {
            rongQiCount = 8;
            chengFangRongQiCount = 5;
            geZiCount = 6;
            jiangLiBiLi = CommonDefine.RandomInt(3, 7) / 100f;
        }
        else if (CommonDefine.totalZiChanCount > 1000000 && CommonDefine.totalZiChanCount <= 10000000)
        {
            rongQiCount = 9;
            chengFangRongQiCount = 6;
            geZiCount = 6;
            jiangLiBiLi = CommonDefine.RandomInt(2, 6) / 100f;
        }
        else if (CommonDefine.totalZiChanCount > 10000000 && CommonDefine.totalZiChanCount <= 100000000)
        {
            rongQiCount = 10;
            chengFangRongQiCount = 8;
            geZiCount = 6;
            jiangLiBiLi = CommonDefine.RandomInt(1, 5) / 100f;
        }
        else
        {
            rongQiCount = 11;
            chengFangRongQiCount = 9;
            geZiCount = 6;
            // The top tier uses a fixed 3% instead of a random ratio.
            jiangLiBiLi = 0.03f;
        }

        Debug.Log("jiangLiBiLi = " + jiangLiBiLi.ToString());
    }

    public void OnShowGuidButtonClick()
    {
        if (CommonDefine.isChinese)
        {
            guidText.text = "1.点击钱堆，选择一叠钱; \n 2.点击目标钱堆，这一叠钱将会移动到那个钱堆; \n 3.同样颜色的钱堆叠整齐则过关。\n ";
        }
        else
        {
            guidText.text = "1.Tap a pile of cash to pick up a stack; \n 2.Tap the target pile, and the stack moves onto it; \n 3.Stack each colour neatly to pass.\n ";
        }
        guidGroupGo.SetActive(true);
    }

    public void OnHideGuidGroupButtonClick()
    {
        guidGroupGo.SetActive(false);
    }
}
