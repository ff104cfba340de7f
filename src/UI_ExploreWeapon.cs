/*
 * Shows one weapon slot of the exploration screen: SetWeaponShow copies an equipped item's image
 * and durability fill, and, where a bullet text exists, the backpack count of that weapon's
 * ammunition. UseWeapon then spends one round and some durability per use. The toggle state the
 * player picks is kept in isUseLastExplore and restored on the next SetWeaponShow.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ExploreWeapon : MonoBehaviour
{

    public Toggle weaponToggle;
    public Image weaponShowImg;
    public Image weaponCompleteImg;
    public Text weaponBulletCountTxt;

    private float bulletCount;

    private bool isUseLastExplore;

    public void SetWeaponShow(Item item)
    {

        // An item without a resource object counts as an empty slot, which is drawn blank with its
        // toggle forced off.
        if (item.resourceObj != null)
        {
            weaponToggle.isOn = isUseLastExplore;
            weaponShowImg.enabled = true;
            weaponShowImg.sprite = item.showImg.sprite;
            weaponCompleteImg.enabled = true;
            weaponCompleteImg.fillAmount = item.completeImg.fillAmount;
            if (weaponBulletCountTxt)
            {
                GameObject bulletObj = item.resourceObj.GetComponent<Weapon>().weaponData.Bullet;
                bulletCount = UI_GameCanvas.controller.BackpackPanel.GetItemsRescoureCount(bulletObj.GetComponent<BaseObject>().ID) ;
                weaponBulletCountTxt.text = bulletCount.ToString();
            }
        }
        else
        {
            this.weaponToggle.isOn = false;
            weaponShowImg.enabled = false;
            weaponCompleteImg.enabled = false;
            if (weaponBulletCountTxt)
            {
                weaponBulletCountTxt.text =string.Empty ;
            }
        }
    }

    /// <summary>
    /// lossComplete is a percentage of the 0..1 fill, so a loss of 25 takes a full bar to 0.75; at
    /// zero or below, the slot is drawn as empty.
    /// </summary>
    public void UseWeapon(float lossComplete)
    {
        if (weaponBulletCountTxt)
        {
            bulletCount--;
            weaponBulletCountTxt.text = bulletCount.ToString();
        }

        weaponCompleteImg.fillAmount -= lossComplete / 100;
        if (weaponCompleteImg.fillAmount <= 0)
        {
            weaponShowImg.enabled = false;
            weaponCompleteImg.enabled = false;
            if (weaponBulletCountTxt)
            {
                weaponBulletCountTxt.text = string.Empty;
            }
        }
        else
        {
            weaponShowImg.enabled = true;
            weaponCompleteImg.enabled = true;
        }
    }

    public void OnUseChangeClick()
    {
        isUseLastExplore = weaponToggle.isOn;
    }
}
