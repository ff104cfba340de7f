/*
 * Rewrites the survivor's HP, satiety, thirst and fatigue each frame, rounded to whole numbers and
 * labelled in the current language; the clock text is written by TimeController. The two colour
 * methods switch the background tint, which the supply panel sets while it is open.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

/// <summary>
/// The clock and the survivor's HP, satiety, thirst and fatigue; its colour marks exploring.
/// </summary>
public class UI_TopPanel : MonoBehaviour
{
    public Text timeTxt;
    public Text hpTxt;
    public Text satietyTxt;
    public Text thirstyTxt;
    public Text fatigueTxt;

    [Space(10)]
    public Image topBgImg;
    public Color initColor = Color.white;
    public Color exploreColor = new Color(1, 0.6f, 0.6f);

    void Update()
    {
        People people = CareerController.Instance.people;
        bool isChinese = LocalizationManager.instance.IsChinese();
        // RoundToInt rounds halves to even, so 2.5 shows as 2.
        hpTxt.text = (isChinese ? "健康:" : "HP:") + Mathf.RoundToInt(people.HP);
        satietyTxt.text = (isChinese ? "饱食:" : "Satiety:") + Mathf.RoundToInt(people.satiety);
        thirstyTxt.text = (isChinese ? "水分:" : "Thirsty:") + Mathf.RoundToInt(people.thirsty);
        fatigueTxt.text = (isChinese ? "疲劳:" : "Fatigue:") + Mathf.RoundToInt(people.fatigue);
    }

    public void ResetTopColorExplore()
    {
        topBgImg.color = exploreColor;
    }

    public void ResetTopColorInit()
    {
        topBgImg.color = initColor;
    }
}
