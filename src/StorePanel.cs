/*
 * Store screen laid over an 8000 by 8000 map. InitStorePanelContent sizes the scroll content and
 * initialises every item once. ShowStorePanel recentres the view, refreshes each item's buy state
 * and closes the purchase panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StorePanel : MonoBehaviour
{
    public ScrollRect scrollRect;
    public RectTransform contentRectTransform;

    private float mapWidth = 8000;
    private float mapHeight = 8000;

    public List<ShangPinPrefab> listShangPin = new List<ShangPinPrefab>();

    public GouMaiPanel gouMaiPanel;

    public void InitStorePanelContent()
    {
        // Each margin is half the difference between the map and the screen on that axis.
        float additionWidth = (mapWidth - GameManager.gameManagerInstace.screenWidth) / 2f;
        float additionHeight = (mapHeight - GameManager.gameManagerInstace.screenHeight) / 2f;
        // For a screen 1080 wide, the margin is (8000 - 1080) / 2 = 3460, so the content's
        // scrollable extra width is 6920, the map minus the screen.
        contentRectTransform.offsetMax = new Vector2(-additionWidth, -additionHeight);
        contentRectTransform.offsetMin = new Vector2(additionWidth, additionHeight);
        contentRectTransform.sizeDelta = new Vector2(additionWidth * 2, additionHeight * 2);

        foreach (var shangPin in listShangPin)
        {
            shangPin.InitShangPin();
        }
    }

    public void ShowStorePanel()
    {
        // A value of 0.5 on both axes puts the view at the centre of the map.
        scrollRect.horizontalNormalizedPosition = 0.5f;
        scrollRect.verticalNormalizedPosition = 0.5f;

        foreach (var shangPin in listShangPin)
        {
            shangPin.ShowShangPin();
        }

        gouMaiPanel.gameObject.SetActive(false);

        this.gameObject.SetActive(true);
    }

    public void OnReturnButtonClick()
    {
        GameManager.gameManagerInstace.ShowChayeAds();
        GameManager.gameManagerInstace.gamePanel.ShowGamePanel();
    }
}
