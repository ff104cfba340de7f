/*
 * Shows the teaching panel scrolled to the top, either as a pause screen that stops game time
 * until Start is pressed, or as a plain overlay with a close button.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class UI_TeachingPanel : MonoBehaviour
{
    public GameObject closeBtnObj;
    public GameObject startBtnObj;
    public Scrollbar panelScrollbar;


    public void OnShowTeachingPanel(bool isPauseGame)
    {
        gameObject.SetActive(true);
        panelScrollbar.value = 1;
        if (isPauseGame)
        {
            // A timeScale of 0 stops scaled time, and only OnStartGameClick sets it back to 1, so
            // the start button is shown here instead of close.
            Time.timeScale = 0;
            closeBtnObj.SetActive(false);
            startBtnObj.SetActive(true);
        }
        else {
            closeBtnObj.SetActive(true);
            startBtnObj.SetActive(false);
        }
    }

    public void OnHideTeachingPanel()
    {
        gameObject.SetActive(false);
    }

    public void OnCloseClick()
    {
        OnHideTeachingPanel();
    }
    public void OnStartGameClick()
    {
        Time.timeScale = 1;
        OnHideTeachingPanel();
    }
}
