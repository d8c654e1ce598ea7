/*
 * A container in a sorting puzzle that holds a stack of ZhuanKuaiPrefab blocks, one per slot in
 * listRongQiGeZi, with the last list entry on top. A first click lifts the top block to tempGeZi
 * and stores this container as puzzlePanel.lastClickRongQi. Clicking the same container again puts
 * the block back. Clicking another container moves the block there if that container is empty, or
 * has room and the same zhuanKuaiIndex on top; otherwise that container shakes. Every click ends
 * with puzzlePanel.CheckPass.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PuzzleRongQiPrefab : MonoBehaviour
{
    public List<RongQiGeZiPrefab> listRongQiGeZi = new List<RongQiGeZiPrefab>();

    [HideInInspector]
    public List<ZhuanKuaiPrefab> listThisRongQiZhuanKuai = new List<ZhuanKuaiPrefab>();

    public RongQiGeZiPrefab tempGeZi;

    public ParticleSystem rongQiFullTeXiao;

public void AddZhuanKuai (ZhuanKuaiPrefab zk)
    {
        listThisRongQiZhuanKuai.Add(zk);
        // The block goes into the slot that matches its new stack position: the first block lands
        // in slot 0, the third in slot 2. This needs a free slot.
        zk.transform.parent = listRongQiGeZi[listThisRongQiZhuanKuai.Count - 1].transform;
        zk.transform.localPosition = Vector3.zero;
        zk.transform.localScale = Vector3.one;
    }

    public void MoveInZhuanKuai(ZhuanKuaiPrefab zk, PuzzleRongQiPrefab lastRongQi)
    {
        // The block leaves the source list before it is added here, so it is never counted in both
        // containers.
        lastRongQi.RemoveZhuanKuai(zk);

        listThisRongQiZhuanKuai.Add(zk);
        zk.transform.parent = listRongQiGeZi[listThisRongQiZhuanKuai.Count - 1].transform;
        // The block slides into place over 0.3 s, while its scale is reset at once.
        zk.transform.DOLocalMove(Vector3.zero, 0.3f).SetEase(Ease.Linear);  
       
        zk.transform.localScale = Vector3.one;
    }

    public void RemoveZhuanKuai(ZhuanKuaiPrefab zk)
    {
        listThisRongQiZhuanKuai.Remove(zk);
    }

    public void OnRongQiButtonClick()
    {
        if (GameManager.gameManagerInstace.puzzlePanel.lastClickRongQi == null)
        {
            if(listThisRongQiZhuanKuai.Count > 0)
            {
                listThisRongQiZhuanKuai[listThisRongQiZhuanKuai.Count - 1].transform.parent = tempGeZi.transform;
                listThisRongQiZhuanKuai[listThisRongQiZhuanKuai.Count - 1].transform.DOLocalMove(Vector3.zero, 0.3f).SetEase(Ease.Linear);
                GameManager.gameManagerInstace.puzzlePanel.lastClickRongQi = this;
            }
            else
            {
                ShakeRongQi();
                Debug.Log("首次点击了空容器，不做任何操作");
            }
        }
        else if (GameManager.gameManagerInstace.puzzlePanel.lastClickRongQi == this)
        {
            // The lifted block goes back to its own top slot, and the selection is cleared.
            listThisRongQiZhuanKuai[listThisRongQiZhuanKuai.Count - 1].transform.parent = listRongQiGeZi[listThisRongQiZhuanKuai.Count - 1].transform;
            listThisRongQiZhuanKuai[listThisRongQiZhuanKuai.Count - 1].transform.DOLocalMove(Vector3.zero, 0.3f).SetEase(Ease.Linear);
            GameManager.gameManagerInstace.puzzlePanel.lastClickRongQi = null;
        }
        else
        {
            //首先判断，选中的和当前点击的容器当前选中的转块是否一样
            List<ZhuanKuaiPrefab> lastRongQiChoseZhuanKuai = GameManager.gameManagerInstace.puzzlePanel.lastClickRongQi.listThisRongQiZhuanKuai;
            ZhuanKuaiPrefab zk = lastRongQiChoseZhuanKuai[lastRongQiChoseZhuanKuai.Count - 1];

            if(listThisRongQiZhuanKuai.Count == 0)
            {
                MoveInZhuanKuai(zk, GameManager.gameManagerInstace.puzzlePanel.lastClickRongQi);                
                GameManager.gameManagerInstace.puzzlePanel.lastClickRongQi = null;
            }
            else if(listThisRongQiZhuanKuai.Count < GameManager.gameManagerInstace.puzzlePanel.geZiCount && listThisRongQiZhuanKuai.Count > 0)
            {
                if (listThisRongQiZhuanKuai[listThisRongQiZhuanKuai.Count - 1].zhuanKuaiIndex == zk.zhuanKuaiIndex)
                {
                    MoveInZhuanKuai(zk, GameManager.gameManagerInstace.puzzlePanel.lastClickRongQi);
                    
                    GameManager.gameManagerInstace.puzzlePanel.lastClickRongQi = null;
                }
                else
                {
                    // A rejected move leaves lastClickRongQi set, so the block stays lifted and
                    // the player can try another container.
                    ShakeRongQi();
                }
            }
            else if(listThisRongQiZhuanKuai.Count >= GameManager.gameManagerInstace.puzzlePanel.geZiCount)
            {
                ShakeRongQi();
            }
        }
        GameManager.gameManagerInstace.puzzlePanel.CheckPass();
    }

    public void ShakeRongQi()
    {
        this.transform.DOShakePosition(0.5f, 10);
    }

    public void ShowFullTeXiao()
    {
        // This check stops a repeat call from restarting an effect that is already showing.
        if (rongQiFullTeXiao.gameObject.activeSelf) return;

        rongQiFullTeXiao.gameObject.SetActive(true);
        rongQiFullTeXiao.Play();
    }

    public void ShutFullTeXiao()
    {
        rongQiFullTeXiao.Stop();
        rongQiFullTeXiao.gameObject.SetActive(false);
    }
}
