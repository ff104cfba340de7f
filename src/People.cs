/*
 * Holds the player's survival state and changes it over time. After InitPeople restores saved
 * values, three endless coroutines drain hunger and thirst, add fatigue, roll for a cold and
 * escalate status flags, while checkDead handles revival or game over. Combat stats are rebuilt
 * from the base Data block, scaled by status penalties, added to equipment bonuses read from the
 * equipment panel, and then pushed back to that panel. During exploration a coroutine picks the
 * nearest triggered enemy and attacks with the first usable slot. Travel on the world map moves
 * the transform frame by frame at ten times game speed, either on foot or in a vehicle that burns
 * fuel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class People : MonoBehaviour
{
    /// <summary>
    /// Base values that the current parameters are derived from. HP, satiety, thirsty and fatigue
    /// are also clamped to these, so they act as the maximums.
    /// </summary>
    public Data peopleData;

    #region Current Parameter
    /// <summary>
    /// HP, satiety, thirsty and fatigue are restored from saved data in InitPeople. The other
    /// values are rebuilt by the reset methods.
    /// </summary>
    [Header("People Current Parameter")]
    public float HP;
    public float satiety;       //饱食度
    public float thirsty;       //口渴值
    public float fatigue;       //疲劳值
    public float defense;
    public float attack;
    public float bareHandsAttack;
    public float moveSpeed;
    public float additionalSightDistance;
    public float warm;
    public float weight;
    public int backpackGridCount;
    /// <summary>
    /// Used as a bit set: statuses are OR-ed together, so several can be active at once, and 0
    /// means none.
    /// </summary>
    public AdditionalStatus additionalStatus;
    #endregion

    [Serializable] //序列化属性
    public class Data  //可根据需要添加其他属性
    {
        [Header("Attribute")]
        [Range(0, 10)][Tooltip("幸运值")] public int Lucky;
        [Range(0, 10)][Tooltip("口才")] public int Eloquence;
        [Range(0, 10)][Tooltip("枪械")] public int Firearms;
        [Range(0, 10)][Tooltip("制作")] public int Make;
        [Range(0, 10)][Tooltip("烹饪")] public int Cooking;
        [Range(0, 10)][Tooltip("医疗")] public int Treatment;
        [Range(0, 10)][Tooltip("拆卸")] public int Break;

        [Header("Parameter")]
        [Tooltip("健康值")] public float HP = 100;
        [Tooltip("饱食度")] public float Satiety = 100;   //饱食度
        [Tooltip("口渴值")] public float Thirsty = 100;   //口渴值
        [Tooltip("疲劳值")] public float Fatigue = 100;   //疲劳值
        [Tooltip("负重")] public float Weight = 50;
        [Tooltip("防御")] public float Defense = 10;       
        [Tooltip("攻击力")] public float Attack = 20;
        [Tooltip("徒手攻击间隔")] public float AttackInterval = 2f;
        [Tooltip("徒手攻击距离")] public float AttackDistance = 0.6f;
        [Tooltip("移动速度")] public float MoveSpeed = 5;
        [Tooltip("初始背包容量")] public int BackpackCount = 2;
        [Range(0, 10)][Tooltip("逃跑带走物资")] public int Escape = 3;        //逃跑时带走物资数值
    }

    /// <summary>
    /// Cold, HighFever and Poisoning are combined as single bits. The statuses from 8 upward come
    /// from the private constants below.
    /// </summary>
    public enum AdditionalStatus
    {
        Cold = 1,        //感冒
        HighFever = 2,   //高烧
        Hemorrhage = 3,  //流血
        Poisoning = 4,   //中毒
        Inflammation = 5,  //发炎
        Weak = 6,        //虚弱
        Dizzy = 7,       //晕眩
    }

    //状态位：中毒、发炎、虚弱、晕眩
    private const AdditionalStatus PoisoningBit = (AdditionalStatus)8;
    private const AdditionalStatus InflammationBit = (AdditionalStatus)16;
    private const AdditionalStatus WeakBit = (AdditionalStatus)32;
    private const AdditionalStatus DizzyBit = (AdditionalStatus)64;

    /// <summary>
    /// Set only while exploring. A non-null map blocks complex actions and keeps the attack
    /// coroutine running.
    /// </summary>
    private Map exploreMap;
    /// <summary>
    /// True for the duration of a move coroutine. Through IsCanOperation it blocks further moves
    /// and vehicle changes.
    /// </summary>
    public bool isMoveProgress;

    /// <summary>
    /// Weapon components cached from the equipment slots by resetWeapon. Null means the slot is
    /// empty, and the attack loop skips it.
    /// </summary>
    private Weapon primaryWeapon;
    private Weapon secondWeapon;
    private Weapon meleeWeapon;
    /// <summary>
    /// Ammunition IDs that must be found in the backpack before each ranged shot.
    /// </summary>
    private string primaryWeaponBulletID;
    private string secondWeaponBulletID;
    /// <summary>
    /// Time.time of each slot's last attack, compared with that slot's interval in
    /// isAttackProgress.
    /// </summary>
    private float lastHandsAttackTime;
    private float lastPrimaryWeaponAttackTime;
    private float lastSecondWeaponAttackTime;
    private float lastMeleeWeaponAttackTime;
    
    private AudioSource soundAudio;

    /// <summary>
    /// Cached at Start and used only for the combat log suffix. The static status formatter asks
    /// the localization manager on every call instead.
    /// </summary>
    private bool isChinese;

    /// <summary>
    /// Vehicle currently ridden. When set, its speed and weight capacity replace the person's own.
    /// </summary>
    private Vehicle currentVehicle;
    /// <summary>
    /// Fuel item of the current vehicle. Its ID is checked in the backpack on every frame of a
    /// vehicle move.
    /// </summary>
    private BaseObject useVehicleGas;

    void Start()
    {
        soundAudio = GetComponent<AudioSource>();
        isChinese = LocalizationManager.instance.IsChinese();
    }

    void Update()
    {
        // Polled every frame as well as after each stat tick, so HP lost to attacks or status
        // damage is caught at once.
        checkDead();
    }

    /// <summary>
    /// Restores the saved map view, position, stats, status flags and vehicle, then starts the
    /// timed coroutines.
    /// </summary>
    public void InitPeople()
    {
        UI_GameCanvas.controller.SetMapMove(DataManager.Instance.GetMapPosition());
        this.transform.localPosition = DataManager.Instance.GetPlayerPosition();
        UI_GameCanvas.controller.OnLocationClick();
        HP = DataManager.Instance.GetHP();
        satiety = DataManager.Instance.GetSatiety();
        thirsty = DataManager.Instance.GetThirsty();
        fatigue = DataManager.Instance.GetFatigue();
        additionalStatus = DataManager.Instance.GetAdditionalStateus();

        currentVehicle = DataManager.Instance.GetUseVehicle();
        if (currentVehicle != null)
        {
            UI_GameCanvas.controller.ResetVehivleState(true);
            useVehicleGas = currentVehicle.vehicleData.GasObj.GetComponent<BaseObject>();
            Debug.Log("Use Gas:" + useVehicleGas.NameCN);
        }
        else
        {
            UI_GameCanvas.controller.ResetVehivleState(false);
        }
        

        // Runs after the vehicle is loaded, because the speed and capacity resets read
        // currentVehicle.
        CalculatePeopleParameters();

        // These loops are not tied to exploration and run until StopAllCoroutines is called in
        // checkDead.
        StartCoroutine(IE_updateByTime());
        StartCoroutine(IE_checkWarmByTime());
        StartCoroutine(IE_checkAdditionalsResult());
    }

    public void SetPeopleInitResources()
    {
        // Each starting entry goes into the backpack with the sprite of its prefab, and the game
        // is saved once after all are added. A null array adds nothing and saves nothing.
        InitResource.Data[] resourceDatas = GetComponent<InitResource>().dataInitResources;
        if (resourceDatas != null)
        {
            for (int i = 0; i < resourceDatas.Length; i++)
            {
                UI_GameCanvas.controller.BackpackPanel.PutBackpackItem(resourceDatas[i].resourceObj.GetComponent<SpriteRenderer>().sprite, resourceDatas[i].count, resourceDatas[i].resourceObj);
            }
            DataManager.Instance.SaveGameData();
        }
    }

    IEnumerator IE_checkWarmByTime()
    {
        while (true)
        {
            // Clothing warmth offsets the weather temperature. While the combined value is below
            // 18, each check has a 0.8% chance to add Cold.
            float temperature = WeatherController.Instance.timeTemperature;
            if (temperature + warm < 18 && UnityEngine.Random.Range(0f, 1f) < 0.008f)
            {
                //感冒
                additionalStatus |= AdditionalStatus.Cold;
            }
            // Waits 150 frames' worth of time, about 2.5 seconds at 60 fps and normal time scale.
            yield return new WaitForSeconds(Time.deltaTime * 150);
        }
    }

    /// <summary>
    /// Main survival tick. It drains food and water, adds fatigue, applies starvation damage and
    /// regeneration, updates the weak and dizzy flags, clamps HP and checks for death.
    /// </summary>
    IEnumerator IE_updateByTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(Time.deltaTime * 10);

            // The rates apply per second of the elapsed wait. At 60 fps a tick waits about 0.167
            // s, removes about 0.013 satiety and 0.01 thirst, and adds 0.005 fatigue.
            satiety -= Time.deltaTime * 10 * 0.08f;
            thirsty -= Time.deltaTime * 10 * 0.06f;
            fatigue += Time.deltaTime * 10 * 0.03f;

            // Fatigue rises toward its Data maximum while satiety and thirst fall toward zero.
            satiety = Mathf.Clamp(satiety, 0, peopleData.Satiety);
            thirsty = Mathf.Clamp(thirsty, 0, peopleData.Thirsty);
            fatigue = Mathf.Clamp(fatigue, 0, peopleData.Fatigue);

            // Each empty need costs 1 HP per tick, so being starving and thirsty together loses 2.
            if (satiety <= 0)
            {
                HP -= 1;
            }
            if (thirsty <= 0)
            {
                HP -= 1;
            }
            // The 0.4 HP regeneration needs no status flags at all, satiety and thirst at 60% or
            // more, and fatigue under 60%.
            if (additionalStatus == 0 && satiety / peopleData.Satiety >= 0.6f && thirsty / peopleData.Thirsty >= 0.6f && fatigue / peopleData.Fatigue < 0.6f)
            {
                HP += 0.4f;
            }
            //恢复
            if (satiety / peopleData.Satiety >= 0.8f && thirsty / peopleData.Thirsty >= 0.8f && fatigue / peopleData.Fatigue < 0.4f)
            {
                // Weak and Dizzy are cleared and full stats restored before the HP checks below.
                // With HP under 40, the flags are therefore set again in the same tick.
                additionalStatus &= ~WeakBit;
                additionalStatus &= ~DizzyBit;
                RecoveryPeople();
            }

            //晕眩
            if (HP < 40)
            {
                additionalStatus |= DizzyBit;
            }
            //虚弱
            if (HP < 20)
            {
                additionalStatus |= WeakBit;
            }
            // HP is clamped only after the flag checks. Regeneration can pass the maximum within a
            // tick but never stays above it.
            HP = Mathf.Clamp(HP, 0, peopleData.HP);

            //是否显示不良状态
            if (HP < 20 || satiety < 20 || thirsty < 20)
            {
                // The warning uses absolute values under 20, not percentages.
                UI_GameCanvas.controller.OnShowPlayerStatePrompt();
            }
            else
            {
                UI_GameCanvas.controller.OnClosePlayerStatePrompt();
            }

            checkDead();          
        }
    }

    /// <summary>
    /// Handles HP at or below zero only once. An active game-over panel marks the death as already
    /// handled, so later calls from Update do nothing.
    /// </summary>
    private void checkDead()
    {
        if (HP <= 0 && ! UI_GameCanvas.controller.OverPanel.gameObject.activeSelf)
        {
            Debug.Log("People is dead!");
            // Revival restores 80% HP, 60% food and water, and fatigue at 20% of its maximum. It
            // also clears all statuses, abandons any exploration, and then saves.
            if (UI_GameCanvas.controller.BackpackPanel.IsHaveResurrectionObject())
            {
                if (exploreMap != null)
                {
                    exploreMap.ExploreFail();
                }           
                // With the default maximums of 100, this gives HP 80, satiety 60, thirst 60 and
                // fatigue 20.
                HP = peopleData.HP * 0.8f;
                satiety = peopleData.Satiety * 0.6f;
                thirsty = peopleData.Thirsty * 0.6f;
                fatigue = peopleData.Fatigue * 0.2f;
                additionalStatus = 0;
                // Recomputing here undoes the weak and dizzy penalties that the cleared flags had
                // applied.
                CalculatePeopleParameters();
                UI_GameCanvas.controller.OnOpenUseResurrectionPrompt();
              
                DataManager.Instance.SaveGameData();
            }
            else
            {
                // Stopping the coroutines first keeps the ticks from draining stats or calling
                // checkDead while the game-over state is written. A move stopped with them ends
                // here instead: normal time scale, no run sound, not moving.
                StopAllCoroutines();
                Time.timeScale = 1;
                soundAudio.Stop();
                isMoveProgress = false;
                if (exploreMap != null)
                {
                    exploreMap.ExploreFail();
                }
                UI_GameCanvas.controller.OverPanel.OnOpenOverPanel();
                additionalStatus = 0;

                // The emptied inventory is saved before DeleteAllData runs.
                UI_GameCanvas.controller.BackpackPanel.RemoveAllResources();
                UI_GameCanvas.controller.EquipmentPanel.RemoveAllResources();
                
                DataManager.Instance.SaveGameData();
                DataManager.Instance.DeleteAllData();
            }

        }
    }

    IEnumerator IE_checkAdditionalsResult()
    {
        while (true)
        {
            // Each check runs once per second, through a revival too, until the game is over. A
            // 0.001 chance per second gives on average about 1000 seconds before the status
            // escalates.
            if ((additionalStatus & AdditionalStatus.Cold) == AdditionalStatus.Cold && UnityEngine.Random.Range(0f, 1f) < 0.001f)
            {
                additionalStatus |= DizzyBit; //晕眩
            }

            if ((additionalStatus & AdditionalStatus.HighFever) == AdditionalStatus.HighFever && UnityEngine.Random.Range(0f, 1f) < 0.001f)
            {
                //虚弱、晕眩
                additionalStatus |= WeakBit;
                additionalStatus |= DizzyBit;
            }

            // Inflammation may escalate to HighFever, and HighFever may then add Weak and Dizzy,
            // so statuses can chain over time.
            if ((additionalStatus & InflammationBit) == InflammationBit && UnityEngine.Random.Range(0f, 1f) < 0.001f)
            {
                additionalStatus |= AdditionalStatus.HighFever;
            }

            // PoisoningBit costs 0.02 HP per second and the Poisoning member, shown as Hemorrhage,
            // costs 0.1 HP per second. With both set, the loss is 0.12 HP per second.
            if ((additionalStatus & PoisoningBit) == PoisoningBit)
            {
                HP -= 0.02f;
            }

            if ((additionalStatus & AdditionalStatus.Poisoning) == AdditionalStatus.Poisoning)
            {
                HP -= 0.1f;
                if (UnityEngine.Random.Range(0f, 1f) < 0.001f)
                {
                    additionalStatus |= InflammationBit;  //发炎
                }
            }     
            
            // Penalties are reapplied each second from the base values, not compounded. Weak runs
            // after Dizzy, so with both set, defense and attack end at 70%.
            if ((additionalStatus & DizzyBit) == DizzyBit)
            {
                resetDefense(0.8f);
                resetAttack(0.8f);
                UI_GameCanvas.controller.EquipmentPanel.ResetPeopleDataInEquipment(this);
            }

            if ((additionalStatus & WeakBit) == WeakBit)
            {
                //虚弱
                resetDefense(0.7f);
                resetAttack(0.7f);
                resetMoveSpeed(0.7f);
                resetWeight(0.8f);
                UI_GameCanvas.controller.EquipmentPanel.ResetPeopleDataInEquipment(this);
            }
           
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Rebuilds defense, attack, speed and capacity at full base values. Status flags are left as
    /// they are, so any remaining penalty returns on the next status tick.
    /// </summary>
    public void RecoveryPeople()
    {
        resetDefense(1);
        resetAttack(1);
        resetMoveSpeed(1);
        resetWeight(1);
    }

    /// <summary>
    /// Full rebuild from equipment and base data. RecoveryPeople runs first so status penalties are
    /// dropped, and the final call pushes the results to the equipment panel.
    /// </summary>
    public void CalculatePeopleParameters()
    {       
        RecoveryPeople();
        resetWarm();
        resetBackpackGridCount();
        resetAdditionalSightDistance();
        resetWeapon();
        UI_GameCanvas.controller.EquipmentPanel.ResetPeopleDataInEquipment(this);
    }

    /// <summary>
    /// Reads each equipped weapon and, for the two ranged slots, its ammunition ID. Emptying a slot
    /// only nulls the weapon; the old bullet ID is never read, because the attack checks test the
    /// weapon first.
    /// </summary>
    private void resetWeapon()
    {
        if (UI_GameCanvas.controller.EquipmentPanel.PrimaryWeapon.resourceObj != null)
        {
            primaryWeapon = UI_GameCanvas.controller.EquipmentPanel.PrimaryWeapon.resourceObj.GetComponent<Weapon>();
            primaryWeaponBulletID = primaryWeapon.weaponData.Bullet.GetComponent<BaseObject>().ID;
        }
        else
        {
            primaryWeapon = null;
        }
        if (UI_GameCanvas.controller.EquipmentPanel.SecondWeapon.resourceObj != null)
        {
            secondWeapon = UI_GameCanvas.controller.EquipmentPanel.SecondWeapon.resourceObj.GetComponent<Weapon>();
            secondWeaponBulletID = secondWeapon.weaponData.Bullet.GetComponent<BaseObject>().ID;
        } 
        else
        {
            secondWeapon = null;
        }
        if (UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon.resourceObj != null)
        {
            meleeWeapon = UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon.resourceObj.GetComponent<Weapon>();
        }
        else
        {
            meleeWeapon = null;
        }
    }

    /// <summary>
    /// Equipment defense is added unscaled; only the base part is scaled. For example, equipment 5,
    /// base 10 and percentage 0.7 give 12.
    /// </summary>
    private void resetDefense(float percentage)
    {
        defense = UI_GameCanvas.controller.EquipmentPanel.GetEquipmentsDefense() + (peopleData.Defense * percentage);
    }

    /// <summary>
    /// bareHandsAttack keeps only the scaled base, used for unarmed hits and as the base of melee
    /// hits. attack also includes weapon bonuses from the panel.
    /// </summary>
    private void resetAttack(float percentage)
    {
        attack = UI_GameCanvas.controller.EquipmentPanel.GetWeaponsAttack() + (peopleData.Attack * percentage);
        bareHandsAttack = (peopleData.Attack * percentage);

    }


    private void resetWarm()
    {
        warm = UI_GameCanvas.controller.EquipmentPanel.GetEquipmentsWarm();
    }

    /// <summary>
    /// A vehicle's speed replaces walking speed entirely and ignores equipment and the percentage,
    /// so weakness does not slow vehicle travel.
    /// </summary>
    private void resetMoveSpeed(float percentage)
    {
        if (currentVehicle != null)
        {
            moveSpeed = currentVehicle.vehicleData.MoveSpeed;
        } 
        else
        {
            moveSpeed = UI_GameCanvas.controller.EquipmentPanel.GetEquipmentsMoveSpeed() + (peopleData.MoveSpeed * percentage);

        }

        UI_GameCanvas.controller.EquipmentPanel.ResetPeopleDataInEquipment(this);
    }

    /// <summary>
    /// A vehicle's capacity replaces the carry limit regardless of percentage. The backpack panel
    /// is refreshed so it uses the new limit.
    /// </summary>
    private void resetWeight(float percentage)
    {
        weight = peopleData.Weight * percentage;
        UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData();

        if (currentVehicle != null)
        {
            weight = currentVehicle.vehicleData.Weight;
        }
        else
        {
            weight = peopleData.Weight * percentage;
        }
        UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData();
    }

    /// <summary>
    /// Grid count is the equipment bonus plus the base, and the backpack is rebuilt to match. For
    /// example, a bag adding 4 to the default 2 gives 6.
    /// </summary>
    private void resetBackpackGridCount()
    {
        backpackGridCount = UI_GameCanvas.controller.EquipmentPanel.GetEquipmentsBackpackGridCount() + peopleData.BackpackCount;
        UI_GameCanvas.controller.BackpackPanel.ResetNewBackpack();
    }

    private void resetAdditionalSightDistance()
    {
        additionalSightDistance = UI_GameCanvas.controller.EquipmentPanel.GetSightDistance();
    }

    public string GetAdditionalStatus()
    {
        return  ToFormatAdditionalStatusName(additionalStatus);
    }

    /// <summary>
    /// Builds one line per set flag, each ending in a newline, in a fixed order; no flags gives an
    /// empty string. The flag with value 4 is labelled as bleeding, while the poisoning label
    /// belongs to PoisoningBit.
    /// </summary>
    public static string ToFormatAdditionalStatusName( AdditionalStatus status)
    {
        string name = string.Empty;
        if (LocalizationManager.instance.IsChinese())
        {
            if ((status & AdditionalStatus.Cold) == AdditionalStatus.Cold)
            {
                name += "感冒\n";
            }
            if ((status & AdditionalStatus.HighFever) == AdditionalStatus.HighFever)
            {
                name += "高烧\n";
            }
            if ((status & AdditionalStatus.Poisoning) == AdditionalStatus.Poisoning)
            {
                name += "流血\n";
            }
            if ((status & PoisoningBit) == PoisoningBit)
            {
                name += "中毒\n";
            }
            if ((status & InflammationBit) == InflammationBit)
            {
                name += "发炎\n";
            }
            if ((status & WeakBit) == WeakBit)
            {
                name += "虚弱\n";
            }
            if ((status & DizzyBit) == DizzyBit)
            {
                name += "晕眩\n";
            }

        } 
        else
        {
            if ((status & AdditionalStatus.Cold) == AdditionalStatus.Cold)
            {
                name += "Cold\n";
            }
            if ((status & AdditionalStatus.HighFever) == AdditionalStatus.HighFever)
            {
                name += "HighFever\n";
            }
            if ((status & AdditionalStatus.Poisoning) == AdditionalStatus.Poisoning)
            {
                name += "Hemorrhage\n";
            }
            if ((status & PoisoningBit) == PoisoningBit)
            {
                name += "Poisoning\n";
            }
            if ((status & InflammationBit) == InflammationBit)
            {
                name += "Inflammation\n";
            }
            if ((status & WeakBit) == WeakBit)
            {
                name += "Weak\n";
            }
            if ((status & DizzyBit) == DizzyBit)
            {
                name += "Dizzy\n";
            }
        }
    
        return  name;
    }

    /// <summary>
    /// Starts the auto-attack loop for this exploration. LeaveMap nulls the map, which ends the
    /// loop at its next 0.4 s check.
    /// </summary>
    public void EnterMap(Map map)
    {
        exploreMap = map;
        StartCoroutine(IE_toAttack());
    }

    public void LeaveMap()
    {
        exploreMap = null;
    }

    /// <summary>
    /// Daylight raises enemy attack by 40%, and damage is attack minus defense. Hits of 30 or more
    /// add inflammation, and hits of 50 or more also add Poisoning. For example, attack 50 becomes
    /// 70 in daylight and, against defense 15, deals 55, setting both.
    /// </summary>
    public void BeAttacked(Enemy.Data enemyData)
    {
        float bAttack = enemyData.Attack;
        if (TimeController.Instance.IsDaylight())
        {
            bAttack = enemyData.Attack * 1.4f;
        }

        if (bAttack > defense)
        {
            float reduceHP = bAttack - defense;
            //被很高的伤害值获得不良状态
            if (reduceHP >= 50)
            {
                additionalStatus |= AdditionalStatus.Poisoning; //流血
            }
            if (reduceHP >= 30)
            {
                additionalStatus |= InflammationBit; //发炎
            }

            HP -= reduceHP;

            string text = string.Empty;
            //检查敌人是否带来其他状态
            if (UnityEngine.Random.Range(0f, 1f) < enemyData.PeopleAdditionalProbability)
            {
                additionalStatus |= PoisoningBit; //中毒
                if (isChinese)
                {
                    text = "，并且中毒了";
                }
                else
                {
                    text = ",and poisoned";
                }
            }
          
            UI_GameCanvas.controller.ExporePanel.ShowReduceHP();

            UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.BeAttack, "受到" + enemyData.NameCN + "攻击，血量减少" + reduceHP + text, "Attack by " + enemyData.Name + " reduced HP by " + reduceHP + text);
        }
        else
        {
            UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.BeAttack, "受到" + enemyData.NameCN + "攻击，没有造成伤害", "Attack by " + enemyData.Name + "no reduced HP");
        }

        // Equipment wear is 10% of the raised attack and applies even when the hit did no damage.
        UI_GameCanvas.controller.EquipmentPanel.ResetEquipmentLoss(bAttack * 0.1f);
    }

    /// <summary>
    /// Every 0.4 s, targets the nearest triggered enemy and makes at most one attack, trying
    /// primary, second, melee and bare hands in that order. A slot is skipped if its toggle is off,
    /// it is empty, it is out of range or cooling down, or, for ranged slots, the backpack has no
    /// bullet.
    /// </summary>
    IEnumerator IE_toAttack()
    {    
        while (HP > 0 && exploreMap != null)
        {
            Enemy enemy = getNearestEnemy();
            if (enemy != null)
            {
                //主武器攻击
                if (UI_GameCanvas.controller.ExporePanel.isPrimaryWeaponToggle.isOn && primaryWeapon && enemy.distanceToPlayer <= primaryWeapon.weaponData.Distance 
                    && !isAttackProgress(lastPrimaryWeaponAttackTime, primaryWeapon.weaponData.Interval) && UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(primaryWeaponBulletID, 1, true))
                {
                    lastPrimaryWeaponAttackTime = Time.time;
                    // Firearms adds 10% per point to the weapon attack, so Firearms 5 gives 1.5
                    // times.
                    enemy.BeAttacked(Weapon.Type.PrimaryWeapon, primaryWeapon.weaponData.Attack * (1 + CareerController.Instance.people.peopleData.Firearms / 10f));
                    float weaponConsumption = UI_GameCanvas.controller.EquipmentPanel.ResetWeaponLoss(Weapon.Type.PrimaryWeapon);
                    UI_GameCanvas.controller.ExporePanel.primaryWeapon.UseWeapon(weaponConsumption);
                }
                //副武器攻击
                else if (UI_GameCanvas.controller.ExporePanel.isSecondWeaponToggle.isOn && secondWeapon && enemy.distanceToPlayer <= secondWeapon.weaponData.Distance
                    && !isAttackProgress(lastSecondWeaponAttackTime, secondWeapon.weaponData.Interval) && UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(secondWeaponBulletID, 1, true))
                {
                    lastSecondWeaponAttackTime = Time.time;
                    enemy.BeAttacked(Weapon.Type.SecondWeapon, secondWeapon.weaponData.Attack * (1 + CareerController.Instance.people.peopleData.Firearms / 10f));
                    float weaponConsumption = UI_GameCanvas.controller.EquipmentPanel.ResetWeaponLoss(Weapon.Type.SecondWeapon);
                    UI_GameCanvas.controller.ExporePanel.secondWeapon.UseWeapon(weaponConsumption);
                }
                //近战武器攻击
                else if (UI_GameCanvas.controller.ExporePanel.isMeleeWeaponToggle.isOn && meleeWeapon && enemy.distanceToPlayer <= meleeWeapon.weaponData.Distance &&
                    !isAttackProgress(lastMeleeWeaponAttackTime, meleeWeapon.weaponData.Interval))
                {
                    lastMeleeWeaponAttackTime = Time.time;
                    // Melee damage adds the weapon's attack to the scaled base attack, so weakness
                    // lowers it too.
                    enemy.BeAttacked(Weapon.Type.MeleeWeapon, bareHandsAttack + meleeWeapon.weaponData.Attack);
                    float weaponConsumption = UI_GameCanvas.controller.EquipmentPanel.ResetWeaponLoss(Weapon.Type.MeleeWeapon);
                    UI_GameCanvas.controller.ExporePanel.meleeWeapon.UseWeapon(weaponConsumption);
                }
                //徒手（腿）攻击
                else if (enemy.distanceToPlayer <= peopleData.AttackDistance && !isAttackProgress(lastHandsAttackTime, peopleData.AttackInterval))
                {
                    lastHandsAttackTime = Time.time;
                    enemy.BeAttacked(Weapon.Type.Hand, bareHandsAttack);
                }
            }
            yield return new WaitForSeconds(0.4f);      //每0.4秒判断武器攻击
        }
    }

    /// <summary>
    /// True while still cooling down. For example, last 10 and interval 2 give true at time 11.5
    /// and false from 12 on.
    /// </summary>
    private bool isAttackProgress(float lastTime, float intervalTime)
    {
        if (lastTime + intervalTime > Time.time)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Linear scan for the smallest distanceToPlayer. Ties keep the earlier enemy, and an empty
    /// list gives null.
    /// </summary>
    private Enemy getNearestEnemy()
    {
        List<Enemy> triggerEnemys = exploreMap.triggerEnemys;
        if (triggerEnemys.Count <= 0)
        {
            return null;
        }
        else
        {
            float minDistance = Mathf.Infinity;
            int index = 0;
            for (int i = 0; i < triggerEnemys.Count; i++)
            {
                if (triggerEnemys[i].distanceToPlayer < minDistance)
                {
                    minDistance = triggerEnemys[i].distanceToPlayer;
                    index = i;
                }
            }
            return triggerEnemys[index];
        }
    }

    /// <summary>
    /// Complex actions need no exploration, no move in progress and fatigue under 95. A refusal
    /// also shows the prompt, so callers only need to check the result.
    /// </summary>
    public bool IsCanOperation()
    {
        bool canOperate = (exploreMap == null && !isMoveProgress && fatigue < 95 );
        if (! canOperate)
        {
            Debug.Log("不可以进行复杂操作");
            UI_GameCanvas.controller.OnOpenNoCtrlPrompt();
        }
        return canOperate;
    }
 
    /// <summary>
    /// Negative amounts lower fatigue without refunding food or water. Positive amounts also cost
    /// 5% of the amount in satiety and 3% in thirst; for example, 0.02 fatigue costs 0.001 satiety.
    /// </summary>
    public void ResetFatigue(float addFatigue)
    {
        fatigue += addFatigue;
        fatigue = Mathf.Clamp(fatigue, 0, peopleData.Fatigue);

        if (addFatigue > 0)
        {
            satiety -= addFatigue * 0.05f;
            thirsty -= addFatigue * 0.03f;
            satiety = Mathf.Clamp(satiety, 0, peopleData.Satiety);
            thirsty = Mathf.Clamp(thirsty, 0, peopleData.Thirsty);
        }
    }

    /// <summary>
    /// Does nothing when IsCanOperation refuses; otherwise it picks the walking or the vehicle
    /// coroutine.
    /// </summary>
    public void MoveToMap(Vector3 target)
    {
        if (IsCanOperation())
        {
            if (currentVehicle != null)
            {
                StartCoroutine(IE_moveVehicle(target));
            }
            else
            {
                StartCoroutine(IE_move(target));
            }
        }
    }

    /// <summary>
    /// Walks in a straight line at ten times game speed, costing fatigue and shoe wear on every
    /// frame.
    /// </summary>
    IEnumerator IE_move(Vector3 target)
    {
        isMoveProgress = true;
        Time.timeScale = 10f;
        soundAudio.clip = UI_GameCanvas.controller.runSound;
        soundAudio.Play();

        Vector3 direction = (target - this.transform.position).normalized;
        float willMoveDistance = Vector3.Distance(this.transform.position, target);

        float moveDistance = 0;
        //随时间向目标点移动
        while (willMoveDistance > 0)
        {
            ResetFatigue(0.02f);
            UI_GameCanvas.controller.EquipmentPanel.ResetShoesLoss(0.008f);
            // Each frame's step is deltaTime times moveSpeed times 0.1, divided by the overweight
            // factor. The loop stops once the remaining distance reaches zero or below, so the
            // last step can pass the target slightly.
            moveDistance = Time.deltaTime * moveSpeed * 0.1f / OverweightPercentage();
            transform.position += direction * moveDistance;
            willMoveDistance -= moveDistance;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        Time.timeScale = 1;
        soundAudio.Stop();
        UI_GameCanvas.controller.MapExplainPanel.HideTargetFlag();
        UI_GameCanvas.controller.HideNoCtrlPrompt();
        isMoveProgress = false;
    }

    /// <summary>
    /// Works like walking, but fuel is checked on every frame against FuelConsumption. Running out
    /// ends the move where it is and shows the no-gas prompt, and vehicle controls stay disabled
    /// until the move ends.
    /// </summary>
    IEnumerator IE_moveVehicle(Vector3 target)
    {
        isMoveProgress = true;
        Time.timeScale = 10f;
        UI_GameCanvas.controller.ResetVehivleState(false);
        soundAudio.clip = UI_GameCanvas.controller.vechileSound;
        soundAudio.Play();

        Vector3 direction = (target - this.transform.position).normalized;
        float willMoveDistance = Vector3.Distance(this.transform.position, target);

        float moveDistance = 0;
        //随时间向目标点移动
        while (willMoveDistance > 0)
        {
            //先检查一次燃料够不够
            if (UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(useVehicleGas.ID, currentVehicle.vehicleData.FuelConsumption, true))
            {
                // Vehicle travel costs much less fatigue per frame than walking: 0.003 against
                // 0.02.
                ResetFatigue(0.003f);
                moveDistance = Time.deltaTime * moveSpeed * 0.1f / OverweightPercentage();
                transform.position += direction * moveDistance;
                willMoveDistance -= moveDistance;
                yield return new WaitForSeconds(Time.deltaTime);
            }
            else
            {
                Debug.Log("No Gas Stop Move");
                // Zeroing the remaining distance leaves the loop without a yield, so the cleanup
                // below runs in the same frame.
                willMoveDistance = 0;
                UI_GameCanvas.controller.OnOpenNoGasPrompt();

            }
        }

        Time.timeScale = 1;
        soundAudio.Stop();
        UI_GameCanvas.controller.MapExplainPanel.HideTargetFlag();
        UI_GameCanvas.controller.HideNoCtrlPrompt();
        UI_GameCanvas.controller.ResetVehivleState(true);
        isMoveProgress = false;
        Debug.Log("Vehicle Move Finish");
    }


    /// <summary>
    /// 获取移动到指定场景所花费的时间
    /// </summary>
    /// <param name="target">移动的目标点</param>
    /// <returns>花费的时间(真实运行时间)</returns>
    public float MoveArrivalUseTime(Vector3 target)
    {
        // For example, distance 10 with moveSpeed 5 and no overload gives 10 / 0.5 = 20.
        float willMoveDistance = Vector3.Distance(this.transform.position, target);
        return willMoveDistance / (moveSpeed * 0.1f / OverweightPercentage());
    }

    public bool IsOverweight()
    {
        return UI_GameCanvas.controller.BackpackPanel.allWeight > weight;
    }

    //负重程度//过度负重，比例值
    public float OverweightPercentage()
    {
        // Returns 1 up to the limit, then three times the load ratio. Carrying 60 against a limit
        // of 50 gives 3.6, so speed drops to about 28% of normal.
        if (!IsOverweight())
        {
            return 1;
        }
        return UI_GameCanvas.controller.BackpackPanel.allWeight * 3 / weight;
    }


    public bool EnterVehicle(Vehicle vehicle)
    {
        // Entering a vehicle swaps in its speed and capacity and saves the map ID of the vehicle's
        // Map. It is refused when IsCanOperation fails.
        if (IsCanOperation())
        {
            currentVehicle = vehicle;
            useVehicleGas = vehicle.vehicleData.GasObj.GetComponent<BaseObject>();
            Debug.Log("Use Gas:" + useVehicleGas.NameCN);
            resetMoveSpeed(1);
            resetWeight(1);

            DataManager.Instance.SaveUseVehicle(vehicle.GetComponent<Map>().mapData.MapID);
            return true;
        }
        return false;
    }

    public void ExitVehicle()
    {
        // When not riding, returns silently without the refusal prompt. On exit, an empty ID is
        // saved in place of the vehicle's map ID.
        if (currentVehicle == null)
        {
            return;
        }
        if (IsCanOperation())
        {
            currentVehicle.OutFromVehicl();
            currentVehicle = null;
            useVehicleGas = null;
            resetMoveSpeed(1);
            resetWeight(1);

            DataManager.Instance.SaveUseVehicle(string.Empty);
        }
    }

    public Map GetPeopleVehicleMap()
    {
        if (currentVehicle == null)
        {
            return null;
        }
        return currentVehicle.GetComponent<Map>();
    }
    
    public float GetVehicleWeight()
    {
        if (currentVehicle == null)
        {
            return 0;
        }
        // Uses the item weight from the to-be-found panel, and falls back to the vehicle's saved
        // item weight when that reads 0. Returns 0 when not riding.
        float vehicleWeight = UI_GameCanvas.controller.ToBeFoundPanel.GetAllItemsUseWeight();
        if (vehicleWeight == 0)
        {
            vehicleWeight = currentVehicle.GetSaveAllItemsWeight();
        }
        return vehicleWeight;     
    }

    
}
