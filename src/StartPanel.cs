using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Hides the game and game over panels; shows nothing itself.
/// </summary>
public class StartPanel : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowStartPanel()
    {
        GameManager.gameManagerInstace.gamePanel.gameObject.SetActive(false);
        GameManager.gameManagerInstace.gameoverPanel.gameObject.SetActive(false);
    }
}
