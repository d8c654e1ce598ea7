/*
 * A status bar for one of four stats, chosen by thisShuXingType. ShowShuXing sets the localized
 * name, reads the stat from CommonDefine and shows it as a percentage on the slider.
 * OnShuXingSliderValueChange recolours the fill in three bands and moves the number label.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShuXingPrefab : MonoBehaviour
{
    public Text shuXingNameText;
    public Slider shuXingSlider;
    public Image sliderFillImage;
    private Color currentFillColor;

    private int shuXingCount;
    public enShuXingType thisShuXingType;

    public Text shuXingCountText;

    public void ShowShuXing()
    {
        if (!this.gameObject.activeSelf) this.gameObject.SetActive(true);

        switch (thisShuXingType)
        {
            case enShuXingType.Happiness:
                if (CommonDefine.isChinese)
                {
                    shuXingNameText.text = "心情";
                }
                else
                {
                    shuXingNameText.text = "Happiness";
                }
                shuXingCount = CommonDefine.happinessCount;               
                break;
            case enShuXingType.Health:
                if (CommonDefine.isChinese)
                {
                    shuXingNameText.text = "健康";
                }
                else
                {
                    shuXingNameText.text = "Health";
                }
                shuXingCount = CommonDefine.healthCount;                
                break;
            case enShuXingType.Safe:
                if (CommonDefine.isChinese)
                {
                    shuXingNameText.text = "安全";
                }
                else
                {
                    shuXingNameText.text = "Safe";
                }
                shuXingCount = CommonDefine.safeCount;
                break;
            case enShuXingType.Reputation:
                if (CommonDefine.isChinese)
                {
                    shuXingNameText.text = "名誉";
                }
                else
                {
                    shuXingNameText.text = "Reputation";
                }
                shuXingCount = CommonDefine.reputationCount;
                break;
        }
        shuXingCountText.text = shuXingCount + "%";
        // Stats are on a 0–100 scale mapped to the slider's 0–1 range: 65 becomes 0.65.
        shuXingSlider.value = shuXingCount / 100f;   
           
    }

    public void OnShuXingSliderValueChange()
    {
        Debug.Log("执行");
        // The label's X offset follows the stat: 65 gives -35. Below 0.2 the label moves to X =
        // shuXingCount and turns black.
        shuXingCountText.transform.localPosition = new Vector3(shuXingCount - 100, 0, 0);
        shuXingCountText.color = Color.white;
        // There are three bands: under 0.2, from 0.2 up to under 0.8, and 0.8 or more. Each parses
        // its own fill colour into currentFillColor.
        if (shuXingSlider.value < 0.2f)
        {
            ColorUtility.TryParseHtmlString("#AA2318", out currentFillColor);
            shuXingCountText.transform.localPosition = new Vector3(shuXingCount, 0, 0);
            shuXingCountText.color = Color.black;
        }
        else if(shuXingSlider.value >= 0.2f && shuXingSlider.value < 0.8f)
        {
            ColorUtility.TryParseHtmlString("#FB7000", out currentFillColor);
        }
        else if(shuXingSlider.value >= 0.8f)
        {
            ColorUtility.TryParseHtmlString("#279B39", out currentFillColor);
        }
        // The fill takes the colour parsed for the current band.
        sliderFillImage.color = currentFillColor;
    }
}
