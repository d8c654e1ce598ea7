/*
 * Awake sets the shared instance, loads the saves and reads the system language and screen size,
 * so that any Start, this one included, finds them ready. Start then builds the store's items
 * before showing the start panel.
 */
using UnityEngine;

/// <summary>
/// Starts the game: loads the saves, then opens the start panel. The other scripts reach the panels
/// through gameManagerInstace.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager gameManagerInstace;

    public GamePanel gamePanel;
    public GameoverPanel gameoverPanel;
    public StorePanel storePanel;
    public PuzzlePanel puzzlePanel;
    public MoneyPanel moneyPanel;
    public StartPanel startPanel;

    public PromptMessagePrefab promptMessagePrefab;

    [HideInInspector]
    public bool isWin;
    [HideInInspector]
    public enGameStatus gameState;
    [HideInInspector]
    public float screenWidth, screenHeight;

    void Awake()
    {
        gameManagerInstace = this;
        CommonDefine.LoadGameData();
        // All three Chinese variants count; any other language leaves isChinese false.
        CommonDefine.isChinese = Application.systemLanguage == SystemLanguage.Chinese
            || Application.systemLanguage == SystemLanguage.ChineseSimplified
            || Application.systemLanguage == SystemLanguage.ChineseTraditional;
        screenWidth = Screen.width;
        screenHeight = Screen.height;
    }

    void Start()
    {
        storePanel.InitStorePanelContent();
        startPanel.ShowStartPanel();
    }

    public void ShowMessage(string text, bool isError, Vector3 startPos)
    {
        // Each call clones the prefab under this object's transform and hands the text to the
        // clone.
        PromptMessagePrefab promptMessage = Instantiate(promptMessagePrefab, transform);
        promptMessage.ShowPromptMessage(text, isError, startPos);
    }

    //插页广告
    public void ShowChayeAds()
    {
        AdController.adControllerInsta.ShowInterstitialAd();
    }
}
