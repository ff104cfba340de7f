/*
 * Builds the whole game scene in code before the engine loads it. It creates an inactive Prefabs
 * root holding the item, enemy and task-row templates, and a Controllers object carrying the
 * game's manager components. It also creates a GameCanvas holding the scrollable world map, the
 * survivor and every UI panel. Build is the single entry point and creates the Prefabs root first,
 * because the Items class and the item, enemy and task-row factories parent their objects to it.
 * Each panel builder wires its buttons to methods of the panel component it creates, and node
 * names become the path segments that Host.Find matches.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the engine would load from the game's scene and prefab files: the
/// controllers, the canvas and its panels, the world map with its places, the survivor, and the
/// item and enemy prefabs (kept under an inactive root, as assets are outside the scene).
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Set at the start of Build and read by MakeItem, MakeEnemy and BuildTaskPanel. Objects placed
    /// under it stay out of Host.Find and Host.Screen because the root itself is inactive.
    /// </summary>
    private static Transform prefabs;

    public static void Build()
    {
        // Must come first in Build, because Items, MakeEnemy and BuildTaskPanel all parent their
        // objects to this root.
        prefabs = Node("Prefabs", null, false).transform;
        Items items = new Items();
        // Enemies are made before the maps because the town and the base list them, and the camp's
        // kill task targets the zombie's GameObject. Each enemy has one drop of item, count and
        // probability: one bandage at probability 1 for the zombie, two raw meat for the mutant.
        Enemy zombie = MakeEnemy("Zombie", "丧尸", 60, 2, 15, 1.2f, 0.1f, Drop(items.Bandage, 1, 1));
        Enemy mutant = MakeEnemy("Mutant", "变异体", 200, 5, 60, 1.5f, 0.3f, Drop(items.RawMeat, 2, 1));

        // Every controller component shares one object. The music AudioSource is added to that
        // same object and handed to the AudioController.
        GameObject controllers = Node("Controllers", null);
        CareerController career = controllers.AddComponent<CareerController>();
        DataManager dataManager = controllers.AddComponent<DataManager>();
        controllers.AddComponent<TimeController>();
        controllers.AddComponent<WeatherController>();
        AudioController audio = controllers.AddComponent<AudioController>();
        audio.musicAudio = controllers.AddComponent<AudioSource>();
        controllers.AddComponent<TaskController>();
        controllers.AddComponent<AdsManager>();

        // Root of every UI element. The canvas component is given named clips for the running and
        // vehicle sounds.
        GameObject canvasObj = Node("GameCanvas", null);
        Transform canvasTF = canvasObj.transform;
        UI_GameCanvas canvas = canvasObj.AddComponent<UI_GameCanvas>();
        canvas.runSound = new AudioClip("run");
        canvas.vechileSound = new AudioClip("vehicle");

        // World map
        GameObject mapScroll = Node("MapScroll", canvasTF);
        canvas.mapMove = mapScroll.AddComponent<ScrollRect>();
        // Starts the map view centred on both axes.
        canvas.mapMove.normalizedPosition = new Vector2(0.5f, 0.5f);
        // The cast holds because Node creates every object with a RectTransform.
        canvas.mapRectTF = (RectTransform)Node("MapContent", mapScroll.transform).transform;
        Transform mapTF = canvas.mapRectTF;
        // Each place sits at its local x, y inside the map content. The arrays MakeMap leaves
        // empty, for enemies, finds and tasks, are filled only where a place needs them.
        Map town = MakeMap("Town", "小镇", Map.Type.Normal, mapTF, 10, 0);
        // Danger levels are set only on the town (3) and the military base (9).
        town.mapData.DangerousLevel = 3;
        town.mapData.Enemys = new[] { zombie };
        // Each find is item, count and probability: the town offers two canned food at 0.5 and
        // five pistol bullets at 0.2.
        town.mapData.ResourcesToBeFounds = new[] { Find(items.CannedFood, 2, 0.5f), Find(items.Water, 1, 0.4f), Find(items.Wood, 3, 0.3f), Find(items.PistolBullet, 5, 0.2f) };
        Map cave = MakeMap("Cave", "山洞", Map.Type.Hide, mapTF, 0, 8);
        cave.mapData.ResourcesToBeFounds = new[] { Find(items.Wood, 2, 0.6f), Find(items.Water, 1, 0.5f), Find(items.Sneakers, 1, 0.1f) };
        Map militaryBase = MakeMap("MilitaryBase", "军事基地", Map.Type.Normal, mapTF, -20, 10);
        militaryBase.mapData.DangerousLevel = 9;
        militaryBase.mapData.Enemys = new[] { mutant, zombie };
        militaryBase.mapData.ResourcesToBeFounds = new[] { Find(items.RifleBullet, 10, 0.5f), Find(items.Pistol, 1, 0.2f), Find(items.Bag, 1, 0.2f) };
        Map warehouse = MakeMap("Warehouse", "仓库", Map.Type.CanUse, mapTF, 0, -5);
        ExtendHouse extendHouse = warehouse.gameObject.AddComponent<ExtendHouse>();
        // Three warehouse levels reaching 4, 8 and 12 grid cells. The first needs five wood, the
        // second ten wood and two empty cans, and the third twenty wood.
        extendHouse.extendHouseDatas = new[] { HouseLevel(4, Need(items.Wood, 5)), HouseLevel(8, Need(items.Wood, 10), Need(items.EmptyCan, 2)), HouseLevel(12, Need(items.Wood, 20)) };
        Map car = MakeMap("Car", "汽车", Map.Type.CanUseMove, mapTF, 3, 3);
        Vehicle vehicle = car.gameObject.AddComponent<Vehicle>();
        // The car's vehicle burns gasoline and is the only entry placed in dataManager.vehicles
        // below.
        vehicle.vehicleData = new Vehicle.Data { GasObj = items.Gasoline };
        Map market = MakeMap("Market", "集市", Map.Type.Market, mapTF, 15, 10);
        market.mapData.ResourcesToBeFounds = new[] { Find(items.CannedFood, 3, 1), Find(items.Water, 2, 1), Find(items.ColdMedicine, 2, 0.5f) };
        Map camp = MakeMap("Camp", "营地", Map.Type.Task, mapTF, -8, 0);
        // Both camp tasks are hidden nodes under the camp map. Two water pays three canned food,
        // and one zombie kill pays ten pistol bullets.
        camp.mapData.Tasks = new[]
        {
            MakeTask(camp, "Collect water", "收集饮水", "Bring two bottles of water", "带来两瓶水", Task.Type.Collect, items.Water, 2, items.CannedFood, 3),
            MakeTask(camp, "Kill a zombie", "消灭丧尸", "Kill one zombie", "消灭一只丧尸", Task.Type.Kill, zombie.gameObject, 1, items.PistolBullet, 10),
        };
        Map shop = MakeMap("Shop", "商店", Map.Type.IAP, mapTF, 5, -10);
        Map supplyPoint = MakeMap("SupplyPoint", "补给站", Map.Type.Supply, mapTF, -5, -8);
        // Cooldowns are set only on the supply point (300) and the farm (180), since MakeMap sets
        // none.
        supplyPoint.mapData.CoolingTime = 300;
        Map farm = MakeMap("Farm", "农田", Map.Type.Plant, mapTF, 8, -6);
        farm.mapData.CoolingTime = 180;
        // The farm's plate yields five corn per harvest.
        farm.gameObject.AddComponent<PlateController>().plate = new PlateController.Plate { Name = "Corn", Harvest = new PlateController.HarvestData { HarvestObj = items.Corn, HarvestCount = 5 } };
        dataManager.vehicles = new[] { vehicle };
        // Every item prefab, in the order of Items.All.
        dataManager.resourceObjs = items.All;

        // The survivor is a child of the map content, so it moves with the map when the map
        // scrolls.
        GameObject peopleObj = Node("People", mapTF);
        Image(peopleObj, "people");
        People people = peopleObj.AddComponent<People>();
        // The survivor starts with 14 backpack cells and the inventory listed below, including ten
        // gasoline and one resurrection item.
        people.peopleData = new People.Data { BackpackCount = 14 };
        peopleObj.AddComponent<AudioSource>();
        InitResource initResource = peopleObj.AddComponent<InitResource>();
        initResource.dataInitResources = new[]
        {
            Init(items.CannedFood, 3), Init(items.Water, 2), Init(items.RawMeat, 1), Init(items.Bandage, 2), Init(items.BloodBag, 1),
            Init(items.Rifle, 1), Init(items.RifleBullet, 20), Init(items.Knife, 1), Init(items.Jacket, 1), Init(items.Gasoline, 10),
            Init(items.Wood, 6), Init(items.Resurrection, 1),
        };
        // Links the career controller to this survivor.
        career.people = people;
        // Hidden flag inside the map content, handed to the map explain panel as its
        // targetFlagObj.
        GameObject targetFlag = Node("TargetFlag", mapTF, false);
        Image(targetFlag, "flag");

        // Main screen
        GameObject top = Node("TopPanel", canvasTF);
        // The top bar's component, its background image and five status labels, all of which start
        // empty.
        canvas.TopPanel = top.AddComponent<UI_TopPanel>();
        canvas.TopPanel.topBgImg = top.AddComponent<Image>();
        canvas.TopPanel.timeTxt = Label("timeTxt", top.transform);
        canvas.TopPanel.hpTxt = Label("hpTxt", top.transform);
        canvas.TopPanel.satietyTxt = Label("satietyTxt", top.transform);
        canvas.TopPanel.thirstyTxt = Label("thirstyTxt", top.transform);
        canvas.TopPanel.fatigueTxt = Label("fatigueTxt", top.transform);
        GameObject mainButtons = Node("MainButtons", canvasTF);
        // Only the GameObjects of the two location buttons are kept. The stop button starts hidden
        // while the location button shows.
        canvas.locationBtnObj = Btn("locationBtnObj", mainButtons.transform, canvas.OnLocationClick).gameObject;
        canvas.stopLocationBtnObj = Btn("stopLocationBtnObj", mainButtons.transform, canvas.OnStopLocationClick).gameObject;
        canvas.stopLocationBtnObj.SetActive(false);
        canvas.vehivleBtn = Btn("vehicleBtnObj", mainButtons.transform, canvas.OnOpenVehicleClick);

        // Hidden overlay held by the canvas. The later blackCtrlPanel and blackGameCtrlPanel are
        // built the same way.
        canvas.blackPanel = Node("BlackPanel", canvasTF, false);
        // The backpack panel must exist before the next line, because turning
        // canvas.BackpackPanel.OnOpenBackpackPanel into a delegate reads the panel reference at
        // that moment. TaskPanel likewise precedes the task list button.
        canvas.BackpackPanel = BuildBackpack(canvasTF, canvas);
        Btn("backpackBtnObj", mainButtons.transform, canvas.BackpackPanel.OnOpenBackpackPanel);
        canvas.ToBeFoundPanel = BuildFoundPanel(canvasTF);
        canvas.MapExplainPanel = BuildMapExplainPanel(canvasTF, targetFlag);
        canvas.ExporePanel = BuildExplorePanel(canvasTF);
        canvas.TaskPanel = BuildTaskPanel(canvasTF);
        Btn("taskListBtnObj", mainButtons.transform, canvas.TaskPanel.OnTaskOpenClick);
        canvas.SupplyPanel = BuildSupplyPanel(canvasTF, items);
        canvas.IAPPanel = BuildIAPPanel(canvasTF, items);
        canvas.blackCtrlPanel = Node("BlackCtrlPanel", canvasTF, false);
        // Runs after BuildFoundPanel because it attaches the click handler to the found panel's
        // extendHouseBtnObj, which was created without a button.
        BuildExtendPanel(canvasTF, canvas.ToBeFoundPanel);

        GameObject teaching = Node("TeachingPanel", canvasTF, false);
        canvas.TeachingPanel = teaching.AddComponent<UI_TeachingPanel>();
        // Its text is set here, so, unlike most labels, it appears in Host.Screen whenever the
        // panel is active.
        Label("teachingTxt", teaching.transform, "Travel the map, explore places for supplies, keep fed, watered and rested, and stay alive. / 在地图上旅行，探索地点寻找物资，保持饱食、饮水和休息，活下去。");
        canvas.TeachingPanel.panelScrollbar = Node("Scrollbar", teaching.transform).AddComponent<Scrollbar>();
        canvas.TeachingPanel.closeBtnObj = Btn("closeBtnObj", teaching.transform, canvas.TeachingPanel.OnCloseClick).gameObject;
        canvas.TeachingPanel.startBtnObj = Btn("startBtnObj", teaching.transform, canvas.TeachingPanel.OnStartGameClick).gameObject;
        // A lambda rather than a method group, so canvas.TeachingPanel is read at click time and
        // false can be passed.
        Btn("helpBtnObj", mainButtons.transform, () => canvas.TeachingPanel.OnShowTeachingPanel(false));

        GameObject over = Node("OverPanel", canvasTF, false);
        canvas.OverPanel = over.AddComponent<UI_OverPanel>();
        canvas.OverPanel.overTxt = Label("overTxt", over.transform);
        GameObject click = Node("ClickPanel", canvasTF, false);
        canvas.ClickPanel = click.AddComponent<UI_ClickContinue>();
        canvas.ClickPanel.continueTxt = Label("continueTxt", click.transform);
        // The whole click panel acts as a button that closes the pause panel.
        click.AddComponent<Button>().onClick.AddListener(canvas.ClickPanel.OnClosePausePanel);
        canvas.blackGameCtrlPanel = Node("BlackGameCtrlPanel", canvasTF, false);

        // Prompts are hidden text nodes carrying fixed messages in two languages.
        canvas.noCtrlPrompt = Prompt("noCtrlPrompt", canvasTF, "You can't do that now / 现在不能这样做");
        canvas.playerStatePrompt = Prompt("playerStatePrompt", canvasTF, "You are in a bad state! / 你的状态很差！");
        canvas.noAdsStatePrompt = Prompt("noAdsStatePrompt", canvasTF, "No ads now / 暂时没有广告");
        canvas.useResurrectionPrompt = Prompt("useResurrectionPrompt", canvasTF, "A resurrection item brought you back / 复活道具让你活了过来");
        canvas.noGasPrompt = Prompt("noGasPrompt", canvasTF, "Out of fuel / 没有燃料了");
        // The broken prompt's label starts empty and is kept in canvas.brokenPromptTxt, so its
        // message is set elsewhere.
        canvas.brokenPrompt = Node("brokenPrompt", canvasTF, false);
        canvas.brokenPromptTxt = Label("brokenPromptTxt", canvas.brokenPrompt.transform);
        canvas.IAPFailPrompt = Prompt("IAPFailPrompt", canvasTF, "Purchase failed / 购买失败");

        // These five panels get only their component, with no child nodes.
        canvas.CharacterPanel = Node("CharacterPanel", canvasTF, false).AddComponent<UI_CharacterPanel>();
        canvas.BreakUpPanel = Node("BreakUpPanel", canvasTF, false).AddComponent<UI_BreakUpPanel>();
        canvas.WorkPanel = Node("WorkPanel", canvasTF, false).AddComponent<UI_WorkPanel>();
        canvas.PlatePanel = Node("PlatePanel", canvasTF, false).AddComponent<UI_PlatePanel>();
        canvas.SplitPanel = Node("SplitPanel", canvasTF, false).AddComponent<UI_SplitPanel>();
    }

    #region Panels
    /// <summary>
    /// Builds the hidden backpack panel and returns its component. As a side effect it also assigns
    /// canvas.EquipmentPanel.
    /// </summary>
    private static UI_BackpackPanel BuildBackpack(Transform canvasTF, UI_GameCanvas canvas)
    {
        GameObject backpack = Node("BackpackPanel", canvasTF, false);
        UI_BackpackPanel panel = backpack.AddComponent<UI_BackpackPanel>();
        panel.weightTxt = Label("weightTxt", backpack.transform);
        // Twenty backpack slots made with canUse false, so each one starts with its lock showing.
        panel.items = Slots(backpack.transform, 20, false);
        // Closes through OnCloseBackpackPanel with the argument true.
        Btn("closeBtnObj", backpack.transform, () => panel.OnCloseBackpackPanel(true));
        panel.itemInfoObj = Node("ItemInfo", backpack.transform, false);
        panel.itemNameTxt = Label("itemNameTxt", panel.itemInfoObj.transform);
        panel.itemDataTxt = Label("itemDataTxt", panel.itemInfoObj.transform);
        panel.useBtnObj = Btn("useBtnObj", panel.itemInfoObj.transform, panel.OnUseClick).gameObject;

        // An active child of the hidden backpack, so it shows whenever the backpack does.
        GameObject equipment = Node("EquipmentPanel", backpack.transform);
        UI_EquipmentPanel equipmentPanel = equipment.AddComponent<UI_EquipmentPanel>();
        // Equipment slots are usable from the start, so their locks are hidden.
        equipmentPanel.PrimaryWeapon = Slot("PrimaryWeapon", equipment.transform, true);
        equipmentPanel.SecondWeapon = Slot("SecondWeapon", equipment.transform, true);
        equipmentPanel.MeleeWeapon = Slot("MeleeWeapon", equipment.transform, true);
        // Order is clothes, shoes, bag.
        equipmentPanel.EquipmentItems = new[] { Slot("Clothes", equipment.transform, true), Slot("Shoes", equipment.transform, true), Slot("Bag", equipment.transform, true) };
        equipmentPanel.peopleDataTxt = Label("peopleDataTxt", equipment.transform);
        equipmentPanel.additionalStatusTxt = Label("additionalStatusTxt", equipment.transform);
        canvas.EquipmentPanel = equipmentPanel;
        return panel;
    }

    /// <summary>
    /// Builds the hidden panel that lists a place's finds, with a fixed grid of sixteen locked
    /// slots and its action buttons.
    /// </summary>
    private static UI_ToBeFoundPanel BuildFoundPanel(Transform canvasTF)
    {
        GameObject found = Node("ToBeFoundPanel", canvasTF, false);
        UI_ToBeFoundPanel panel = found.AddComponent<UI_ToBeFoundPanel>();
        panel.foundFromNameTxt = Label("foundFromNameTxt", found.transform);
        GameObject scroll = Node("ItemsScroll", found.transform);
        panel.itemsScrollPanelTF = (RectTransform)scroll.transform;
        panel.itemsScrollPanelTF.sizeDelta = new Vector2(400, 400);
        panel.itemGridLayout = scroll.AddComponent<GridLayoutGroup>();
        // With 80-unit cells and 10-unit gaps, four cells take 350 of the 400 units across, and a
        // fifth would need 440.
        panel.itemGridLayout.cellSize = new Vector2(80, 80);
        panel.itemGridLayout.spacing = new Vector2(10, 10);
        panel.exploreScrollbar = Node("Scrollbar", found.transform).AddComponent<Scrollbar>();
        panel.items = Slots(scroll.transform, 16, false);
        panel.closeBtnObj = Btn("closeBtnObj", found.transform, panel.OnCloseClick).gameObject;
        Btn("collectAllBtnObj", found.transform, panel.OnCollectAll2Backpack);
        panel.putToWarhouseBtnObj = Btn("putToWarhouseBtnObj", found.transform, panel.OnPutDownAll2Warehouse).gameObject;
        // Left as a bare node here, because BuildExtendPanel adds its button.
        panel.extendHouseBtnObj = Node("extendHouseBtnObj", found.transform);
        panel.exitVehicleBtnObj = Btn("exitVehicleBtnObj", found.transform, panel.OnExitVehicleClick).gameObject;
        panel.exchangeBtnObj = Node("exchangeBtnObj", found.transform);
        // The exchange button is added by hand so the panel keeps both the object and its Button,
        // with the label as a child.
        panel.exchangeBtn = panel.exchangeBtnObj.AddComponent<Button>();
        panel.exchangeBtn.onClick.AddListener(panel.OnExchangeClick);
        panel.exchangeTxt = Label("exchangeTxt", panel.exchangeBtnObj.transform);
        return panel;
    }

    /// <summary>
    /// Builds the hidden extend panel with three usable need slots, then wires the found panel's
    /// extend button to open it.
    /// </summary>
    private static void BuildExtendPanel(Transform canvasTF, UI_ToBeFoundPanel foundPanel)
    {
        GameObject extend = Node("ExtendPanel", canvasTF, false);
        UI_ExtendPanel panel = extend.AddComponent<UI_ExtendPanel>();
        panel.soundAudio = extend.AddComponent<AudioSource>();
        panel.gridCountTxt = Label("gridCountTxt", extend.transform);
        panel.needItems = new[] { Slot("Need0", extend.transform, true), Slot("Need1", extend.transform, true), Slot("Need2", extend.transform, true) };
        // Hidden message, separate from the countdown image on extendHouseStateObj.
        panel.noResourceToExtendObj = Prompt("noResourceToExtendObj", extend.transform, "Not enough materials / 材料不足");
        panel.extendHouseStateObj = Node("extendHouseStateObj", extend.transform, false);
        panel.extendHouseDownTimeImg = panel.extendHouseStateObj.AddComponent<Image>();
        Btn("extendBtnObj", extend.transform, panel.OnExtendClick);
        Btn("closeBtnObj", extend.transform, panel.OnCloseClick);
        foundPanel.extendHouseBtnObj.AddComponent<Button>().onClick.AddListener(panel.OnOpenExtendPanel);
    }

    private static UI_MapExplainPanel BuildMapExplainPanel(Transform canvasTF, GameObject targetFlag)
    {
        GameObject explain = Node("MapExplainPanel", canvasTF, false);
        UI_MapExplainPanel panel = explain.AddComponent<UI_MapExplainPanel>();
        panel.mapNameTxt = Label("mapNameTxt", explain.transform);
        panel.moveTimeTxt = Label("moveTimeTxt", explain.transform);
        panel.tipTxt = Label("tipTxt", explain.transform);
        panel.targetFlagObj = targetFlag;
        // Go, enter and close each call the matching method on the panel.
        Btn("goBtnObj", explain.transform, panel.OnGoClick);
        Btn("enterBtnObj", explain.transform, panel.OnEnterClick);
        Btn("closeBtnObj", explain.transform, panel.OnCloseClick);
        return panel;
    }

    /// <summary>
    /// Builds the hidden exploration screen: colours for log entries, weapon rows with toggles, a
    /// medicine button, and the log labels.
    /// </summary>
    private static UI_ExplorePanel BuildExplorePanel(Transform canvasTF)
    {
        GameObject explore = Node("ExplorePanel", canvasTF, false);
        UI_ExplorePanel panel = explore.AddComponent<UI_ExplorePanel>();
        panel.soundAudio = explore.AddComponent<AudioSource>();
        // Entry i gets LogType i and colors[i], so the nine entries cover log types 0 through 8.
        // The array length must be at least the colour count.
        panel.logDatas = new UI_ExplorePanel.LogData[9];
        Color[] colors = { Color.white, new Color(1, 1, 0), new Color(0.6f, 0.6f, 0.6f), new Color(0, 1, 0), new Color(1, 0.5f, 0), new Color(0, 0.6f, 1), new Color(1, 0, 0), new Color(0.5f, 0, 0), new Color(0.6f, 0, 1) };
        for (int i = 0; i < colors.Length; i++)
        {
            panel.logDatas[i] = new UI_ExplorePanel.LogData { type = (UI_ExplorePanel.LogType)i, LogColor = colors[i] };
        }
        panel.exploreMapNameTxt = Label("exploreMapNameTxt", explore.transform);
        panel.exploreDownTimeTxt = Label("exploreDownTimeTxt", explore.transform);
        panel.leaveExploreBtn = Btn("leaveBtnObj", explore.transform, panel.OnCloseExplorePanel);
        panel.escapeBtn = Btn("escapeBtnObj", explore.transform, panel.OnEscapeStopExplore);
        panel.reduceHPObj = Node("reduceHPObj", explore.transform, false);
        Image(panel.reduceHPObj, "red_flash");
        // The out arguments write each weapon's toggle straight into the panel's toggle fields.
        // Only the melee weapon has no bullet label.
        panel.primaryWeapon = ExploreWeapon("PrimaryWeapon", explore.transform, true, out panel.isPrimaryWeaponToggle);
        panel.secondWeapon = ExploreWeapon("SecondWeapon", explore.transform, true, out panel.isSecondWeaponToggle);
        panel.meleeWeapon = ExploreWeapon("MeleeWeapon", explore.transform, false, out panel.isMeleeWeaponToggle);
        Button medicine = Btn("medicineBtnObj", explore.transform, panel.OnUseMedicineClick);
        // The medicine button also carries the image that shows the medicine, with its count label
        // as a child.
        panel.medicineShowImage = medicine.gameObject.AddComponent<Image>();
        panel.medicineCountTxt = Label("medicineCountTxt", medicine.transform);
        panel.mapDistanceTF = Node("MapDistance", explore.transform).transform;
        panel.exploreEventLogTxt = Label("exploreEventLogTxt", explore.transform);
        // Two separate log labels, one per language.
        panel.exploreEventLogCNTxt = Label("exploreEventLogCNTxt", explore.transform);
        return panel;
    }

    /// <summary>
    /// Makes a weapon row whose toggle calls OnUseChangeClick on every change, whatever the new
    /// value. The toggle is returned both through toggle and in weapon.weaponToggle.
    /// </summary>
    private static UI_ExploreWeapon ExploreWeapon(string name, Transform parent, bool hasBullet, out Toggle toggle)
    {
        GameObject weaponObj = Node(name, parent);
        UI_ExploreWeapon weapon = weaponObj.AddComponent<UI_ExploreWeapon>();
        toggle = weaponObj.AddComponent<Toggle>();
        toggle.onValueChanged.AddListener(isOn => weapon.OnUseChangeClick());
        weapon.weaponToggle = toggle;
        // Both images start without a sprite.
        weapon.weaponShowImg = Image(Node("weaponShowImg", weaponObj.transform), null);
        weapon.weaponCompleteImg = Image(Node("weaponCompleteImg", weaponObj.transform), null);
        // Only weapons built with hasBullet get a bullet count label.
        if (hasBullet)
        {
            weapon.weaponBulletCountTxt = Label("weaponBulletCountTxt", weaponObj.transform);
        }
        return weapon;
    }

    /// <summary>
    /// Builds the task row template under the hidden prefab root, then the hidden task panel that
    /// holds that template as itemPrefab.
    /// </summary>
    private static UI_TaskPanel BuildTaskPanel(Transform canvasTF)
    {
        GameObject row = Node("TaskItem", prefabs);
        UI_TaskItem item = row.AddComponent<UI_TaskItem>();
        item.taskNameTxt = Label("taskNameTxt", row.transform);
        item.taskDescribeTxt = Label("taskDescribeTxt", row.transform);
        // Fixed target captions in both languages, kept as GameObjects.
        item.targetObjEN = Label("targetEN", row.transform, "Target:").gameObject;
        item.targetObjCN = Label("targetCN", row.transform, "目标:").gameObject;
        item.taskTargetTxt = Label("taskTargetTxt", row.transform);
        item.taskAwardTxt = Label("taskAwardTxt", row.transform);
        // The receive and submit buttons get no listener here, because Btn skips a null action.
        item.receiveTaskBtnObj = Btn("receiveTaskBtnObj", row.transform, null).gameObject;
        item.submitTaskBtnObj = Btn("submitTaskBtnObj", row.transform, null).gameObject;
        item.taskSubmitTxt = Label("taskSubmitTxt", item.submitTaskBtnObj.transform);

        GameObject task = Node("TaskPanel", canvasTF, false);
        UI_TaskPanel panel = task.AddComponent<UI_TaskPanel>();
        panel.itemPrefab = row;
        panel.mapNameTxt = Label("mapNameTxt", task.transform);
        GameObject scroll = Node("TaskScroll", task.transform);
        panel.taskwScroll = scroll.AddComponent<ScrollRect>();
        panel.itemsGridTF = (RectTransform)Node("TaskGrid", scroll.transform).transform;
        // The grid is 600 wide with 600-by-120 cells and 10 units between rows, so it holds one
        // task per row.
        panel.itemsGridTF.sizeDelta = new Vector2(600, 0);
        panel.itemsGridLayout = panel.itemsGridTF.gameObject.AddComponent<GridLayoutGroup>();
        panel.itemsGridLayout.cellSize = new Vector2(600, 120);
        panel.itemsGridLayout.spacing = new Vector2(0, 10);
        // The leave and close buttons both call OnLevelMapClick.
        panel.levelBtnObj = Btn("leaveBtnObj", task.transform, panel.OnLevelMapClick).gameObject;
        panel.closeBtnObj = Btn("closeBtnObj", task.transform, panel.OnLevelMapClick).gameObject;
        return panel;
    }

    /// <summary>
    /// Two supply offers: three water, or two bandages plus a blood bag. Each row gets an award
    /// label and a watch button passing its index.
    /// </summary>
    private static UI_SupplyPanel BuildSupplyPanel(Transform canvasTF, Items items)
    {
        GameObject supply = Node("SupplyPanel", canvasTF, false);
        UI_SupplyPanel panel = supply.AddComponent<UI_SupplyPanel>();
        panel.supplies = new[]
        {
            new UI_SupplyPanel.Supply { supplyAward = new[] { Award(items.Water, 3) } },
            new UI_SupplyPanel.Supply { supplyAward = new[] { Award(items.Bandage, 2), Award(items.BloodBag, 1) } },
        };
        for (int i = 0; i < panel.supplies.Length; i++)
        {
            // Copied on each pass because a lambda capturing i would see its final value, 2, for
            // every button.
            int index = i;
            GameObject row = Node("Supply" + i, supply.transform);
            panel.supplies[i].supplyAwardTxt = Label("supplyAwardTxt", row.transform);
            Btn("watchBtnObj", row.transform, () => panel.OnWatchAdsClick(index));
        }
        Btn("closeBtnObj", supply.transform, panel.OnCloseClick);
        return panel;
    }

    private static UI_IAPPanel BuildIAPPanel(Transform canvasTF, Items items)
    {
        GameObject shop = Node("IAPPanel", canvasTF, false);
        UI_IAPPanel panel = shop.AddComponent<UI_IAPPanel>();
        // Two products, each with an ID, an item, a count and a price text in two currencies.
        panel.IAPDatas = new[]
        {
            new UI_IAPPanel.IAPItem { ProductID = "food_pack", ProductObj = items.CannedFood, ProductCount = 10, Value = "$0.99", ValueCN = "¥6" },
            new UI_IAPPanel.IAPItem { ProductID = "ammo_pack", ProductObj = items.RifleBullet, ProductCount = 30, Value = "$1.99", ValueCN = "¥12" },
        };
        for (int i = 0; i < panel.IAPDatas.Length; i++)
        {
            // The same per-pass copy as in BuildSupplyPanel.
            int index = i;
            GameObject row = Node("Product" + i, shop.transform);
            panel.IAPDatas[i].NameTxt = Label("NameTxt", row.transform);
            panel.IAPDatas[i].ValueTxt = Label("ValueTxt", row.transform);
            panel.IAPDatas[i].ProductDescribeTxt = Label("ProductDescribeTxt", row.transform);
            Btn("buyBtnObj", row.transform, () => panel.OnIAPClick(index));
        }
        Btn("closeBtnObj", shop.transform, panel.OnCloseIAPPanel);
        return panel;
    }
    #endregion

    #region Data
    /// <summary>The item prefabs: a blank sprite named after the item and their kind's component.</summary>
    private class Items
    {
        /// <summary>
        /// One field per item prefab, assigned in the constructor.
        /// </summary>
        public GameObject CannedFood, EmptyCan, RawMeat, Water, Corn, Bandage, BloodBag, ColdMedicine, Rifle, Pistol, RifleBullet, PistolBullet, Knife, Jacket, Sneakers, Bag, Gasoline, Wood, Resurrection;
        public GameObject[] All;

        /// <summary>
        /// Builds every item prefab under the prefab root, so prefabs must already be set. An item
        /// referenced by another is made first: the empty can before the canned food that produces
        /// it, and each bullet before the gun that fires it.
        /// </summary>
        public Items()
        {
            EmptyCan = MakeItem("EmptyCan", "Empty can", "空罐头", true, 10, 1, 0.2f);
            CannedFood = MakeItem("CannedFood", "Canned food", "罐头", true, 10, 10, 0.5f);
            // Kind components such as Food are added after MakeItem, which adds only BaseObject
            // and SpriteRenderer.
            CannedFood.AddComponent<Food>().foodData = new Food.Data { Name = "Canned food", Satiety = 30, Thirsty = 5, ProduceObject = EmptyCan };
            RawMeat = MakeItem("RawMeat", "Raw meat", "生肉", true, 5, 8, 1);
            // Raw meat is typed NoCanEatRaw and gives satiety only.
            RawMeat.AddComponent<Food>().foodData = new Food.Data { type = Food.Type.NoCanEatRaw, Name = "Raw meat", Satiety = 40 };
            Water = MakeItem("Water", "Water", "矿泉水", true, 10, 5, 0.5f);
            Water.AddComponent<Food>().foodData = new Food.Data { Name = "Water", Thirsty = 30 };
            Corn = MakeItem("Corn", "Corn", "玉米", true, 10, 4, 0.3f);
            Corn.AddComponent<Food>().foodData = new Food.Data { Name = "Corn", Satiety = 15, Thirsty = 2 };
            Bandage = MakeItem("Bandage", "Bandage", "绷带", true, 10, 10, 0.1f);
            // The bandage heals 20 HP and relieves Poisoning. The cold medicine below has Fatigue
            // -5 and relieves Cold.
            Bandage.AddComponent<Medicine>().medicineData = new Medicine.Data { type = Medicine.Type.Bandage, Name = "Bandage", HP = 20, relieveStatue = People.AdditionalStatus.Poisoning };
            BloodBag = MakeItem("BloodBag", "Blood bag", "血包", true, 5, 30, 0.5f);
            BloodBag.AddComponent<Medicine>().medicineData = new Medicine.Data { type = Medicine.Type.BloodBag, Name = "Blood bag", HP = 50 };
            ColdMedicine = MakeItem("ColdMedicine", "Cold medicine", "感冒药", true, 10, 10, 0.1f);
            ColdMedicine.AddComponent<Medicine>().medicineData = new Medicine.Data { type = Medicine.Type.Coldrex, Name = "Cold medicine", Fatigue = -5, relieveStatue = People.AdditionalStatus.Cold };
            RifleBullet = MakeItem("RifleBullet", "Rifle bullet", "步枪子弹", true, 30, 2, 0.05f);
            PistolBullet = MakeItem("PistolBullet", "Pistol bullet", "手枪子弹", true, 30, 1, 0.02f);
            Rifle = MakeItem("Rifle", "Rifle", "步枪", false, 1, 100, 4);
            Rifle.AddComponent<Weapon>().weaponData = new Weapon.Data { type = Weapon.Type.PrimaryWeapon, Name = "Rifle", Attack = 40, Interval = 1.5f, Distance = 15, Bullet = RifleBullet };
            Pistol = MakeItem("Pistol", "Pistol", "手枪", false, 1, 60, 1);
            Pistol.AddComponent<Weapon>().weaponData = new Weapon.Data { type = Weapon.Type.SecondWeapon, Name = "Pistol", Attack = 20, Interval = 1, Distance = 8, Bullet = PistolBullet };
            Knife = MakeItem("Knife", "Knife", "小刀", false, 1, 20, 0.5f);
            // The knife has no Bullet.
            Knife.AddComponent<Weapon>().weaponData = new Weapon.Data { type = Weapon.Type.MeleeWeapon, Name = "Knife", Attack = 10, Interval = 1, Distance = 1 };
            Jacket = MakeItem("Jacket", "Jacket", "夹克", false, 1, 40, 2);
            Jacket.AddComponent<Equipment>().equipmentData = new Equipment.Data { type = Equipment.Type.Clothes, Name = "Jacket", Defense = 5, Warm = 10 };
            Sneakers = MakeItem("Sneakers", "Sneakers", "运动鞋", false, 1, 20, 1);
            Sneakers.AddComponent<Equipment>().equipmentData = new Equipment.Data { type = Equipment.Type.Shoes, Name = "Sneakers", Warm = 2, MoveSpeed = 1 };
            Bag = MakeItem("Bag", "Bag", "背包", false, 1, 30, 1);
            // The bag adds four backpack cells.
            Bag.AddComponent<Equipment>().equipmentData = new Equipment.Data { type = Equipment.Type.Bag, Name = "Bag", BackpackGridCount = 4 };
            Gasoline = MakeItem("Gasoline", "Gasoline", "汽油", true, 20, 5, 1);
            Wood = MakeItem("Wood", "Wood", "木材", true, 20, 2, 1);
            Resurrection = MakeItem("Resurrection", "Resurrection serum", "复活血清", true, 5, 100, 0.1f);
            // Gets no kind component. The resurrection flag goes on the BaseObject that MakeItem
            // added.
            Resurrection.GetComponent<BaseObject>().IsResurrection = true;
            // All 19 item prefabs. This array becomes dataManager.resourceObjs.
            All = new[] { CannedFood, EmptyCan, RawMeat, Water, Corn, Bandage, BloodBag, ColdMedicine, Rifle, Pistol, RifleBullet, PistolBullet, Knife, Jacket, Sneakers, Bag, Gasoline, Wood, Resurrection };
        }
    }

    /// <summary>
    /// Creates an item under the prefab root with its BaseObject data and a sprite named by the
    /// English name. Unstackable items pass a stack count of 1.
    /// </summary>
    private static GameObject MakeItem(string id, string nameEN, string nameCN, bool isStack, float stackCount, float value, float weight)
    {
        GameObject obj = Node(id, prefabs);
        BaseObject baseObject = obj.AddComponent<BaseObject>();
        baseObject.ID = id;
        baseObject.NameEN = nameEN;
        baseObject.NameCN = nameCN;
        baseObject.IsStack = isStack;
        baseObject.StackCount = stackCount;
        baseObject.Value = value;
        baseObject.Weight = weight;
        // The sprite sits on a SpriteRenderer, not an Image, so Host.Screen would not list it.
        obj.AddComponent<SpriteRenderer>().sprite = new Sprite(nameEN);
        return obj;
    }

    /// <summary>
    /// Every enemy gets an Image sprite named by name, an AttackDistance of 0.5 and a one-element
    /// drop list. poisonProbability is stored as PeopleAdditionalProbability.
    /// </summary>
    private static Enemy MakeEnemy(string name, string nameCN, float hp, float defense, float attack, float moveSpeed, float poisonProbability, Enemy.DropResource drop)
    {
        GameObject obj = Node(name, prefabs);
        Image(obj, name);
        Enemy enemy = obj.AddComponent<Enemy>();
        enemy.enemyData = new Enemy.Data { Name = name, NameCN = nameCN, HP = hp, Defense = defense, Attack = attack, MoveSpeed = moveSpeed, AttackDistance = 0.5f, PeopleAdditionalProbability = poisonProbability, DropResources = new[] { drop } };
        return enemy;
    }

    /// <summary>
    /// Creates a clickable place at x, y with the sprite "map_" + id. Its Map data takes id as both
    /// MapID and Name, and gets empty enemy, find and task arrays rather than null.
    /// </summary>
    private static Map MakeMap(string id, string nameCN, Map.Type type, Transform parent, float x, float y)
    {
        GameObject obj = Node(id, parent);
        obj.transform.localPosition = new Vector3(x, y, 0);
        Image(obj, "map_" + id);
        Map map = obj.AddComponent<Map>();
        map.mapData = new Map.Data { MapID = id, Name = id, NameCN = nameCN, type = type, Enemys = new Enemy[0], ResourcesToBeFounds = new Map.ResourcesToBeFound[0], Tasks = new Task[0] };
        // Clicking the place calls OnMapClick.
        obj.AddComponent<Button>().onClick.AddListener(map.OnMapClick);
        return map;
    }

    /// <summary>
    /// Each task has exactly one target and one reward. Its node is hidden, named by the English
    /// name, and placed under the map's transform.
    /// </summary>
    private static Task MakeTask(Map map, string name, string nameCN, string describe, string describeCN, Task.Type type, GameObject target, float targetCount, GameObject reward, float rewardCount)
    {
        Task task = Node(name, map.transform, false).AddComponent<Task>();
        task.taskData = new Task.Data
        {
            Name = name, NameCN = nameCN, Describe = describe, DescribeCN = describeCN, type = type,
            Targets = new[] { new Task.Target { TargetObj = target, TargetCount = targetCount } },
            Rewards = new[] { new Task.Reward { RewardObj = reward, RewardCount = rewardCount } },
        };
        return task;
    }

    /// <summary>
    /// Only builds a resource entry for a map; it is not Host.Find.
    /// </summary>
    private static Map.ResourcesToBeFound Find(GameObject obj, float count, float probability)
    {
        return new Map.ResourcesToBeFound { resourceObj = obj, count = count, probability = probability };
    }

    private static Enemy.DropResource Drop(GameObject obj, float count, float probability)
    {
        return new Enemy.DropResource { dropObj = obj, count = count, probability = probability };
    }

    /// <summary>
    /// params lets each level list any number of material needs.
    /// </summary>
    private static ExtendHouse.Data HouseLevel(int gridCount, params ExtendHouse.NeedData[] needs)
    {
        return new ExtendHouse.Data { GridCount = gridCount, NeedDatas = needs };
    }

    private static ExtendHouse.NeedData Need(GameObject obj, float count)
    {
        return new ExtendHouse.NeedData { NeedResources = obj, NeedCount = count };
    }

    private static InitResource.Data Init(GameObject obj, float count)
    {
        return new InitResource.Data { resourceObj = obj, count = count };
    }

    private static UI_SupplyPanel.SupplyAward Award(GameObject obj, float count)
    {
        return new UI_SupplyPanel.SupplyAward { supplyObj = obj, supplyCount = count };
    }
    #endregion

    #region Nodes
    /// <summary>
    /// Every node gets a RectTransform. Passing false to SetParent keeps local position, rotation
    /// and scale as they are. The active flag, true by default, is applied after parenting.
    /// </summary>
    private static GameObject Node(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    private static Text Label(string name, Transform parent, string text = "")
    {
        // The default text is empty, and Host.Screen skips empty text, so such a label prints
        // nothing until its text is set.
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static GameObject Prompt(string name, Transform parent, string text)
    {
        // Hidden until something activates it, so its fixed text does not show at start.
        GameObject prompt = Node(name, parent, false);
        prompt.AddComponent<Text>().text = text;
        return prompt;
    }

    private static Image Image(GameObject go, string sprite)
    {
        Image image = go.AddComponent<Image>();
        // A null sprite leaves the Image without a sprite, so Host.Screen names none for it.
        image.sprite = sprite != null ? new Sprite(sprite) : null;
        return image;
    }

    private static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        Button button = Node(name, parent).AddComponent<Button>();
        // A null action leaves the button with no listener.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    private static Item[] Slots(Transform parent, int count, bool canUse)
    {
        Item[] slots = new Item[count];
        for (int i = 0; i < count; i++)
        {
            // Slots are named Item0, Item1 and so on, in parent order.
            slots[i] = Slot("Item" + i, parent, canUse);
        }
        return slots;
    }

    /// <summary>A grid slot: the button and icon on the slot, its count, condition and lock below.</summary>
    private static Item Slot(string name, Transform parent, bool canUse)
    {
        // The icon lives on the slot object itself, next to its Button.
        GameObject obj = Node(name, parent);
        Item item = obj.AddComponent<Item>();
        item.showImg = Image(obj, null);
        // The icon and condition images start disabled, so an empty slot shows only its lock, if
        // locked.
        item.showImg.enabled = false;
        item.countTxt = Label("countTxt", obj.transform);
        item.completeImg = Image(Node("completeImg", obj.transform), null);
        item.completeImg.enabled = false;
        // The lock is active exactly when the slot is not usable.
        item.lockObj = Node("lockObj", obj.transform, !canUse);
        Image(item.lockObj, "lock");
        item.isCanUse = canUse;
        obj.AddComponent<Button>().onClick.AddListener(item.OnItemClick);
        return item;
    }
    #endregion
}
