/*
 * Drives one enemy through an encounter. InitEnemy stores the target, map and starting HP, then
 * starts a coroutine that closes the distance to the player. That coroutine hands over to a second
 * one that attacks the target at a fixed interval until HP reaches zero. Hits arrive through
 * BeAttacked, and at zero HP dead logs the kill, merges rolled drops into the map's resource list,
 * then removes and destroys the enemy.
 */
using System;
using System.Collections;
using UnityEngine;
using DRADELIX;

public class Enemy : MonoBehaviour
{

    /// <summary>
    /// One drop entry; when its roll succeeds on death, its count is added to the map's resource
    /// list.
    /// </summary>
    [Serializable]
    public class DropResource
    {
        public GameObject dropObj;
        public float count;
        /// <summary>
        /// Chance from 0 to 1; a value of 1 or more always drops and a value below 0 never does.
        /// </summary>
        public float probability ;
    }

    [Serializable]
    public class Data
    {
        [Header("Base")]
        [Tooltip("角色名称")]
        public string Name;
        public string NameCN;
        [Tooltip("被攻击人物增加附加状态的几率")]
        public float PeopleAdditionalProbability;
        [Tooltip("掉落的资源")]
        public DropResource[] DropResources;

        [Header("Parameter")]
        [Tooltip("健康值")]
        public float HP = 100;
        [Tooltip("防御")]
        public float Defense = 2;
        [Tooltip("攻击力")]
        public float Attack = 3;
        [Tooltip("移动速度")]
        public float MoveSpeed = 1.2f;
        [Tooltip("开始攻击距离")]
        public float AttackDistance = 1;
        [Tooltip("攻击间隔")]
        public float AttackInterval = 3;
    }

    public Data enemyData;
   
    /// <summary>
    /// Current health, copied from enemyData.HP by InitEnemy and lowered only by BeAttacked.
    /// </summary>
    private float HP;
    private People people;
    private Map exploreMap;
    private RectTransform rectTF;
    [HideInInspector]
    public float distanceToPlayer;
    /// <summary>
    /// Must run before the coroutines or BeAttacked, since it sets the target, map and HP they
    /// read; the 250 start height matches the y that IE_Move computes at distance 25.
    /// </summary>
    public void InitEnemy(float distance,Map map,People p)
    {
        this.people = p;
        this.HP = this.enemyData.HP;
        this.rectTF = this.transform.GetComponent<RectTransform>();
        this.rectTF.localPosition = new Vector2(0, 250);
        this.distanceToPlayer = distance;
        this.exploreMap = map;
        StartCoroutine(IE_Move());
    }

    private IEnumerator IE_Move()
    {
        // Daylight is checked once when movement starts, so MoveSpeed 1.2 becomes 1.56 for the
        // whole approach even if the time of day changes.
        float moveSpeed = this.enemyData.MoveSpeed;
        if (TimeController.Instance.IsDaylight())
        {
            moveSpeed = this.enemyData.MoveSpeed * 1.3f;
        }

        while (this.distanceToPlayer > this.enemyData.AttackDistance)
        {
            // moveSpeed/(1/deltaTime) equals moveSpeed*deltaTime, so the distance drops by speed
            // units per second; at speed 1.56 and 0.02 s frames each step removes 0.0312.
            this.distanceToPlayer -= moveSpeed/(1/Time.deltaTime);

            // Position only follows distance inside 25: y = distance*20 - 250 gives 250 at 25 and
            // -250 at 0.
            if(this.distanceToPlayer <= 25)
                this.rectTF.localPosition = new Vector2(0, this.distanceToPlayer*20 - 250);

            yield return new WaitForSeconds(Time.deltaTime);
        }

        StartCoroutine(IE_Attack());
    }

    private IEnumerator IE_Attack()
    {
        // Daylight shortens the interval to 80%, so AttackInterval 3 becomes 2.4 seconds; the
        // check happens once.
        float attackInterval = this.enemyData.AttackInterval;
        if (TimeController.Instance.IsDaylight())
        {
            attackInterval = this.enemyData.AttackInterval*0.8f;
        }
        // The first hit lands immediately, before any wait; the loop ends once HP is zero or
        // below, and destroying the object in dead also stops this coroutine.
        while (this.HP > 0)
        {
            this.people.BeAttacked(this.enemyData);
            yield return new WaitForSeconds(attackInterval);
        }
    }

    private void dead()
    {
       

        UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.EnemyDied,
            this.enemyData.NameCN + " 被打死了！",
           this.enemyData.Name + " is Dead!");

        Debug.Log("Kill " + this.enemyData.Name);
        TaskController.Instance.AddKillCount(this.enemyData.Name);
        //掉落内容
        for (int i= 0 ; i< this.enemyData.DropResources.Length; i++) 
        {
            // Each entry is rolled on its own; the float Random.Range(0,1.0f) can return 1, so
            // probability 1 always passes.
            if(UnityEngine.Random.Range(0,1.0f) <= this.enemyData.DropResources[i].probability)
            {
                //是否在已存在列表中
                bool isExist = false;
                // Drops merge into an existing map entry whose prefab name matches, so two kills
                // that each drop 2 of the same item leave one entry with count 4.
                for (int j = 0; j < this.exploreMap.triggerFindresources.Count; j++) 
                {
                    if (this.exploreMap.triggerFindresources[j].resourceObj.name == this.enemyData.DropResources[i].dropObj.name)
                    {
                        this.exploreMap.triggerFindresources[j].count += this.enemyData.DropResources[i].count;
                        isExist = true;
                        break;
                    }
                }
                if (!isExist)
                {
                    Map.ResourcesToBeFound resource = new Map.ResourcesToBeFound();
                    resource.resourceObj = this.enemyData.DropResources[i].dropObj;
                    resource.count = this.enemyData.DropResources[i].count;
                    this.exploreMap.triggerFindresources.Add(resource);
                }
                UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.FindResource,
                    "发现：" + this.enemyData.DropResources[i].dropObj.GetComponent<BaseObject>().NameCN + "x" + this.enemyData.DropResources[i].count,
                    "Find:" + this.enemyData.DropResources[i].dropObj.GetComponent<BaseObject>().NameEN + "x" + this.enemyData.DropResources[i].count) ;   
            }
        }
        this.exploreMap.triggerEnemys.Remove(this);
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Uses a stricter threshold than BeAttacked: with Defense 2 this needs attack above 2.6, while
    /// BeAttacked already deals damage above 2.
    /// </summary>
    public bool IsCanDamage(float playerAttack)
    {
        return playerAttack > this.enemyData.Defense * 1.3f;
    }

    /// <summary>
    /// Weapon types outside the four cases add no log entry.
    /// </summary>
    private void beAttackLog(Weapon.Type weaponType, float reduceHp)
    {
        switch (weaponType)
        {
            case Weapon.Type.PrimaryWeapon:
                UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.Attack,
                    "使用主武器攻击，" + this.enemyData.NameCN + "血量减少" + reduceHp,
                    "Primary Weapon Attack," + this.enemyData.Name + "reduce HP " + reduceHp);
                break;
            case Weapon.Type.SecondWeapon:
                UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.Attack,
                    "使用副武器攻击，" + this.enemyData.NameCN + "血量减少" + reduceHp,
                    "Second Weapon Attack," + this.enemyData.Name + "reduce HP " + reduceHp);
                break;
            case Weapon.Type.MeleeWeapon:
                UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.Attack,
                    "使用近战武器攻击，" + this.enemyData.NameCN + "血量减少" + reduceHp,
                    "Mellee Weapon Attack," + this.enemyData.Name + "reduce HP " + reduceHp);
                break;
            case Weapon.Type.Hand:
                UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.Attack,
                    "徒手攻击，" + this.enemyData.NameCN + "血量减少" + reduceHp,
                    "Bare Hands Attack," + this.enemyData.Name + "reduce HP " + reduceHp);
                break;
        }

    }

    public void BeAttacked(Weapon.Type weaponType, float playerAttack)
    {
        // Attack at or below Defense does nothing, not even a log; with Attack 5 and Defense 2 the
        // hit removes 3 HP.
        if(playerAttack > this.enemyData.Defense)
        {
            float reduceHp = playerAttack - this.enemyData.Defense;
            this.HP -= reduceHp;
            beAttackLog(weaponType,reduceHp);
            if (this.HP <= 0)
            {
                this.dead();
            }
        }
    }

}
