/*
 * Opens the game-over panel with the death message in the current language; nothing here closes
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class UI_OverPanel : MonoBehaviour
{
    public Text overTxt;

    public void OnOpenOverPanel()
    {
        gameObject.SetActive(true);
        if (LocalizationManager.instance.IsChinese())
        {
            overTxt.text = "你死了，游戏结束";
        }
        else
        {
            overTxt.text = "You died. Game over";
        }
    }
}
