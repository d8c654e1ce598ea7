/*
 * The moving pointer of the trading screen. It starts at the left edge at a random height in the
 * lower part of the range, then slides right to zhiZhenMaxX over 16 seconds. Meanwhile MoveYAni
 * picks a new height each second, and once the right edge is reached it reports the game end to
 * gamePanel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ZhiZhenPrefab : MonoBehaviour
{
    [HideInInspector]
    public int zhiZhenMinX = -345;
    [HideInInspector]
    public int zhiZhenMaxX = 400;
    [HideInInspector]
    public int zhiZhenMinY = -280;
    [HideInInspector]
    public int zhiZhenMaxY = 235;

    private Tween moveXTween;
    private int maxDisY = 300;
    private int targetY;

    public TrailRenderer thisTrailRender;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitZhiZhen()
    {
        thisTrailRender.enabled = false;

        // The start height lies between -280 and 117, since integer division makes 235 / 2 = 117.
        this.transform.localPosition = new Vector3(zhiZhenMinX, CommonDefine.RandomInt(zhiZhenMinY, zhiZhenMaxY / 2), 0);

        thisTrailRender.enabled = true;

        this.gameObject.SetActive(false);
    }

    public void ShowZhiZhen()
    {
        this.gameObject.SetActive(true);
        moveXTween = transform.DOLocalMoveX(zhiZhenMaxX, 16).SetEase(Ease.Linear);
        StartCoroutine(MoveYAni());
    }

    public IEnumerator MoveYAni()
    {
        do
        {
            // Each step moves at most 300 units and is clamped to the range. For example, y 100
            // plus 250 gives 350, clamped to 235.
            targetY = (int)(this.transform.localPosition.y + CommonDefine.RandomInt(-maxDisY, maxDisY));
            if (targetY > zhiZhenMaxY)
            {
                targetY = zhiZhenMaxY;
            }
            else if (targetY < zhiZhenMinY)
            {
                targetY = zhiZhenMinY;
            }
            this.transform.DOLocalMoveY(targetY, 1).SetEase(Ease.Linear);

            yield return new WaitForSeconds(1);
        } while (this.transform.localPosition.x < zhiZhenMaxX);

        Debug.Log("游戏结束");
        // This runs only after the X tween reaches 400, which takes about 16 one-second steps.
        GameManager.gameManagerInstace.gamePanel.DoGameEnd();
    }
}
