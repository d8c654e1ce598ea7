/*
 * Updates the on-screen balance and plays a floating message and an effect for the change,
 * coloured by its sign.
 */
using UnityEngine;
using UnityEngine.UI;
public class MoneyPanel : MonoBehaviour
{

    public Text currentMoneyText;
    public TeXiaoPrefab getMoneyTeXiaoPrefab, useMoneyTeXiaoPrefab;
    public Transform teXiaoHolderTra;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RefreshCurrentMoneyText(long count)
    {
        currentMoneyText.text = CommonDefine.NumberToString(count);
        // The change is measured against CommonDefine.moneyCount, so callers pass the new total
        // before updating the stored value: with 500 stored and a count of 800, it shows +300. A
        // zero change updates only the text.
        long curChangeMoneyCount = count - CommonDefine.moneyCount;
        if (curChangeMoneyCount > 0)
        {
            GameManager.gameManagerInstace.ShowMessage("+" + CommonDefine.NumberToString(curChangeMoneyCount), false, currentMoneyText.transform.position);

            TeXiaoPrefab curTeXiao;
            curTeXiao = Instantiate(getMoneyTeXiaoPrefab, teXiaoHolderTra);
            curTeXiao.transform.position = new Vector3(transform.position.x, transform.position.y, 0);


        }
        else if (curChangeMoneyCount < 0)
        {
            // No '+' is prefixed on this path; the negative change is passed straight to
            // NumberToString.
            GameManager.gameManagerInstace.ShowMessage(CommonDefine.NumberToString(curChangeMoneyCount), true, currentMoneyText.transform.position);
            TeXiaoPrefab curTeXiao;
            curTeXiao = Instantiate(useMoneyTeXiaoPrefab, teXiaoHolderTra);
            curTeXiao.transform.position = new Vector3(currentMoneyText.transform.position.x, currentMoneyText.transform.position.y, 0);
        }

    }

}
