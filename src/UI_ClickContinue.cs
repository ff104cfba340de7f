using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

/// <summary>
/// A full-screen message closed by a click on it; a null text shows the default one.
/// </summary>
public class UI_ClickContinue : MonoBehaviour
{
    public Text continueTxt;

    public void OnOpenPausePanel(string textEN, string textCN)
    {
        gameObject.SetActive(true);
        bool isChinese = LocalizationManager.instance.IsChinese();
        if (textEN == null)
        {
            continueTxt.text = isChinese ? "点击继续" : "Click to continue";
        }
        else
        {
            continueTxt.text = isChinese ? textCN : textEN;
        }
    }

    public void OnClosePausePanel()
    {
        gameObject.SetActive(false);
    }
}
