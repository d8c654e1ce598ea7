/*
 * A store item whose GameObject name, a number, is its index into the item config. It shows
 * blacked out with a warning icon while it still needs buying, and a click opens the purchase
 * panel for it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ShangPinPrefab : MonoBehaviour
{
    [HideInInspector]
    public int shangPinIndex;
    [HideInInspector]
    public ShangPinData thisShangPinData;
    [HideInInspector]
    public bool isNeedBuy;

    public Image thisImage;
    public Image worningImage;

    private void Awake()
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitShangPin()
    {
        // int.Parse requires a purely numeric object name, for example "12", and throws otherwise.
        // InitShangPin must run before ShowShangPin.
        shangPinIndex = int.Parse(this.gameObject.name);
        thisShangPinData = CommonDefine.GetShangPinConfigData(shangPinIndex);
        isNeedBuy = CommonDefine.ShangPinNeedBuy(shangPinIndex);
    }

    public void ShowShangPin()
    {
        // The need-to-buy state is read again on each show, so a purchase made since the last show
        // is reflected.
        isNeedBuy = CommonDefine.ShangPinNeedBuy(shangPinIndex);

        if (isNeedBuy)
        {
            this.thisImage.color = Color.black;
            worningImage.gameObject.SetActive(true);
        }
        else
        {
            this.thisImage.color = Color.white;
            worningImage.gameObject.SetActive(false);
        }
    }

    public void OnShangPinButtonClick()
    {
        GameManager.gameManagerInstace.storePanel.gouMaiPanel.ShowGouMaiPanel(this);
    }

    
}
