// The scene of the start: one restaurant built from the game's own components, with their serialized fields
// set by name as a scene file would. The tests load it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using _Scripts;
using _Scripts.Helpers;
using _Scripts.Managers;
using _Scripts.Profiles;
using _Scripts.Profiles.Counters;
using _Scripts.Profiles.Customers;
using _Scripts.Profiles.Machines;
using _Scripts.Profiles.Upgrades;
using _Scripts.Systems;
using _Scripts.Systems.Player;
using _Scripts.Systems.Worker;
using _Scripts.TestingFolder;
using Cinemachine;
using EasyMobile;
using RootMotion.FinalIK;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Build must run first: the roots and the three properties stay null until it does, and Find and
/// Named search Host.Objects.
/// </summary>
public static class Restaurant
{
    /// <summary>
    /// Roots for all built objects: Obj parents to scene unless given a parent, and Prefab parents
    /// to prefabs, so no helper may run before Build creates them.
    /// </summary>
    private static GameObject scene, prefabs;

    /// <summary>
    /// Set once by Build; the joystick is also handed to PlayerMovement.
    /// </summary>
    public static FloatingJoystick Joystick { get; private set; }
    public static TextMeshProUGUI CashText { get; private set; }
    public static TextMeshProUGUI MissionText { get; private set; }

    /// <summary>
    /// Returns the T on the first object in Host.Objects that has one; First throws
    /// InvalidOperationException when none does.
    /// </summary>
    public static T Find<T>() where T : Component => Host.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);

    /// <summary>
    /// Several built objects share a name (four Seat, three Tray, three DirtyDish, many Grab), so
    /// this gives whichever comes first in Host.Objects.
    /// </summary>
    public static GameObject Named(string name) => Host.Objects.First(o => o.name == name);

    /// <summary>
    /// Parents before placing, so x and z are world coordinates and y is always 0.
    /// </summary>
    private static GameObject Obj(string name, float x, float z, GameObject parent = null, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent((parent ?? scene).transform);
        go.transform.position = new Vector3(x, 0, z);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    private static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        // Reuses a T already on the object or adds one; the fields are set while the root is still
        // inactive, so the component's Awake sees them once the root is activated.
        var c = go.GetComponent<T>() ?? go.AddComponent<T>();
        // fields holds name-value pairs: even slots are field names cast to string, odd slots
        // their values; an odd count makes fields[i + 1] read past the end and throw.
        for (var i = 0; i < fields.Length; i += 2)
            Host.Set(c, (string) fields[i], fields[i + 1]);
        return c;
    }

    /// <summary>
    /// A box of size by 2 by size around the object's centre, a trigger by default and solid when
    /// trigger is false, as for the customer, car, worker and player bodies.
    /// </summary>
    private static Collider Zone(GameObject go, float size, bool trigger = true)
    {
        var col = go.AddComponent<BoxCollider>();
        col.size = new Vector3(size, 2, size);
        col.isTrigger = trigger;
        return col;
    }

    private static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
    {
        var t = Obj(name, 0, 0, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Each stack stacks on its own transform with offsetY 0.25 between items, which Item uses to
    /// place them.
    /// </summary>
    private static StackingHandler Stack(string name, float x, float z, GameObject parent = null, string tag = null)
    {
        var go = Obj(name, x, z, parent, tag);
        return Add<StackingHandler>(go, "grabbables", new List<Transform>(), "stackPos", go.transform,
            "tweenDelay", 0.2f, "jumpPower", 0.5f, "offsetY", 0.25f);
    }

    /// <summary>
    /// An item on a stack; a food item is listed by its grab point, which carries its SandwichBuilder
    /// and sits alone under a holder, so its parent still tells the food.
    /// </summary>
    private static Transform Item(string name, StackingHandler stack, SandwichBuilder.SandwichType? food = null)
    {
        var go = Obj(name, 0, 0, stack.gameObject);
        // Placed before the list grows, so item n (counting from 0) sits at n * offsetY: with 0.25
        // the third item is at 0.5.
        go.transform.localPosition = new Vector3(0, stack.grabbables.Count * stack.offsetY, 0);
        var grab = go.transform;
        if (food != null)
        {
            grab = Obj("Grab", 0, 0, go).transform;
            grab.localPosition = Vector3.zero;
            Add<SandwichBuilder>(grab.gameObject, "selectedType", food.Value);
        }

        // Listed only after its height was set, so the next item counts this one.
        stack.grabbables.Add(grab);
        return grab;
    }

    /// <summary>
    /// Templates live under the prefabs root, which Build never activates, so their components
    /// never wake.
    /// </summary>
    private static GameObject Prefab(string name, string tag = null) => Obj(name, 0, 0, prefabs, tag);

    private static Sounds Sound(string name) => new Sounds { name = name, clip = new AudioClip(name, 1f), volume = 1, pitch = 1 };

    /// <summary>
    /// Builds the restaurant under one inactive root, then wakes it as a scene load would.
    /// </summary>
    public static void Build()
    {
        // A fixed seed makes UnityEngine.Random give the same sequence on every build, so random
        // choices repeat between runs.
        UnityEngine.Random.InitState(7);
        // Set before any component wakes, since the scene root is activated only at the end of
        // Build.
        DataManager.WorldIndex = 2;
        DataManager.LevelIndex = 5;

        // Both roots start inactive: components added under them do not run Awake until their root
        // is activated, so every field can be set first.
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        scene = new GameObject("Scene");
        scene.SetActive(false);

        // Prefabs
        var note = Prefab("CashNote");
        var soup = Prefab("Soup");
        Add<SandwichBuilder>(soup, "selectedType", SandwichBuilder.SandwichType.Sandwich);
        var dish = Prefab("Dish");
        var trash = Prefab("Trash");
        var slipPrefab = Prefab("OrderSlip");
        // The order slip's text component sits on the prefab object itself.
        var slip = Add<OrderSlip>(slipPrefab, "orderText", slipPrefab.AddComponent<TextMeshProUGUI>());
        var customer = Prefab("Customer", "Customer");
        Zone(customer, 0.8f, false);
        var customerStack = Obj("CustomerStack", 0, 0.5f, customer);
        var anger = Obj("Anger", 0, 0, customer).AddComponent<ParticleSystem>();
        Add<CustomerProfile>(customer, "agentSettings", customer.AddComponent<NavMeshAgent>(),
            "customerAnim", customer.AddComponent<Animator>(), "ik", customer.AddComponent<FullBodyBipedIK>(),
            "moveSpeed", 3f, "checkingDistance", 0.3f, "mealEatingDelay", 6f, "chaosDelay", 10f,
            "angryParticles", new[] { anger }, "stackPos", customerStack.transform, "trashPrefab", trash);
        var car = Prefab("Car");
        // Layer 8 matches carLayer, whose mask 1 << 8 = 256 selects layer 8 alone; the drive-thru
        // window below is put on the same layer.
        car.layer = 8;
        Zone(car, 1f, false);
        Add<CarProfile>(car, "carCheckingPos", Obj("Front", 0, 0.8f, car).transform,
            "graphics", new[] { Obj("Sedan", 0, 0, car), Obj("Van", 0, 0, car) },
            "carLayer", (LayerMask) (1 << 8), "moveSpeed", 4f, "turnDelay", 0.5f, "checkingDistance", 10f);
        var worker = Prefab("Worker");
        Zone(worker, 0.8f, false);
        // workerCol is the solid box Zone added just above, fetched back by GetComponent.
        var workerSystem = Add<WorkerSystem>(worker, "workerAnim", worker.AddComponent<Animator>(),
            "agentSettings", worker.AddComponent<NavMeshAgent>(), "workerCol", worker.GetComponent<Collider>(),
            "moveSpeed", 3f, "accuracy", 0.5f, "speedIncrement", 1f, "idleVfx", Obj("IdleVfx", 0, 0, worker));
        // Unlike the player's StackingSystem, this one sets isForAI and workerSystem and has no
        // capacity or stackingHandler.
        Add<StackingSystem>(worker, "isForAI", true, "workerSystem", workerSystem, "stackingPos", Obj("Hands", 0, 0.5f, worker).transform,
            "stackedItems", new List<Transform>(), "incrementAmount", 1, "offset", 0.3f, "tweenDelay", 0.1f, "coroutineDelay", 0.05f);

        // Managers
        var managers = Obj("Managers", 0, 0);
        var hud = Obj("HUD", 0, 0);
        CashText = Text("CashText", hud);
        MissionText = Text("MissionText", hud);
        // Cash starts at 100, the same amount as the table unlock's price below.
        Add<CashManager>(managers, "startingCash", 100, "cashText", CashText);
        // One Sounds entry per name, each with a 1 s clip of that name at volume and pitch 1.
        Add<AudioManager>(managers, "dropping", new AudioClip("Dropping", 0.3f), "sounds",
            new[] { "CashMachine", "YouPaid", "Down", "Ladies", "ShockingResult", "Bubbles", "Unlock", "Order" }.Select(Sound).ToArray());
        Add<EventsManager>(managers);
        var upgradePanels = Obj("UpgradePanels", 0, 0);
        var workerPanel = Obj("WorkerPanel", 0, 0, upgradePanels).AddComponent<CanvasGroup>();
        var playerPanel = Obj("PlayerPanel", 0, 0, upgradePanels).AddComponent<CanvasGroup>();
        // Both upgrade panels start fully transparent.
        workerPanel.alpha = playerPanel.alpha = 0;
        Add<UIManager>(upgradePanels, "workerUpgradePanel", workerPanel, "playerUpgradePanel", playerPanel);
        Add<ParticleManager>(managers, "unlockVfx", Obj("UnlockVfx", 0, 0).AddComponent<ParticleSystem>(),
            "upgradeVfx", Obj("UpgradeVfx", 0, 0).AddComponent<ParticleSystem>());
        Add<GameManager>(managers, "PersonalValues", new PersonalValues { jumpingDuration = 0.5f });
        // BuyItem takes this price off the cash, 10 each time.
        Add<CashCreationManager>(managers, "itemPrice", 10);
        Add<BuildManager>(managers, "itemsTransform", Obj("PlacedItems", 0, 0).transform);
        Add<OrderSpawnerSystem>(managers, "allDineInOrders", new List<OrderSlip>(), "dineInBaseOrder", new BaseOrder { generation = 10 },
            "orderSlipPrefab", slip);
        // The clean-table error object is created inactive.
        Add<DiningOrderManager>(managers, "freeTables", new List<DiningTableProfile>(), "eatingCustomers", new List<CustomerProfile>(),
            "cleanError", Obj("CleanTableError", 0, 0, active: false));

        // Camera
        var camera = Obj("Main Camera", 0, -30, tag: "MainCamera");
        camera.AddComponent<Camera>();
        var arcade = Obj("ArcadeCamera", 0, -8, camera).AddComponent<CinemachineVirtualCamera>();
        // The highlight camera starts inactive, leaving the arcade camera live; CameraChanger
        // holds both and is later handed to BoardingManager.
        var highlight = Obj("HighlightCamera", 0, -8, camera, active: false).AddComponent<CinemachineVirtualCamera>();
        Add<CameraHandler>(camera, "virtualCamera", arcade);
        var cameraChanger = Add<CameraChanger>(camera, "arcadeCamera", arcade, "highlightCamera", highlight);

        // Player
        Joystick = Obj("Joystick", 0, 0).AddComponent<FloatingJoystick>();
        var player = Obj("Player", 0, 0, tag: "Player");
        Zone(player, 1f, false);
        Add<PlayerAnimation>(player, "playerAnim", player.AddComponent<Animator>());
        Add<PlayerMovement>(player, "rb", player.AddComponent<Rigidbody>(), "speed", 5f, "turnSpeed", 90f, "animLerpSpeed", 3f,
            "incrementAmount", 2f, "playerAnimation", player.GetComponent<PlayerAnimation>(), "joystick", Joystick);
        var playerStack = Stack("PlayerStack", 0, 0, player);
        // Capacity 5; the stacking handler ties the player's carried items to PlayerStack, which
        // PlayerCarry also takes as its food stack.
        Add<StackingSystem>(player, "stackingPos", playerStack.transform, "stackedItems", new List<Transform>(), "capacity", 5,
            "incrementAmount", 4, "offset", 0.3f, "tweenDelay", 0.2f, "coroutineDelay", 0.1f, "stackingHandler", playerStack);
        Add<PlayerCarry>(player, "foodStack", playerStack.gameObject, "trayStack", Obj("PlayerTrays", 0, 0, player));

        // The cash pile, east of the start
        var pile = Obj("CashPile", 6, 0);
        Zone(pile, 2f);
        // The four seats and the reception below all pay into this one pile, and BoardingManager
        // gets it as startingCash.
        var cashPile = Add<CashGenerationSystem>(pile, "cashType", CashType.DINEIN, "cashPrefab", note, "cashMade", new List<Transform>(),
            "cashStackPos", Obj("PileTop", 6, 0, pile).transform, "spawnPos", Obj("PileSpawn", 6, 0, pile).transform,
            "cashPerPickUp", 5, "tweenDelay", 0.3f, "jumpPower", 1f, "yOffset", 0.1f, "zOffset", 0.5f);

        // Dine-in: the counter, its door and the table that the unlock point opens
        var counter = Obj("DineInCounter", 0, 10);
        // At most 2 customers at once, one every 8 s; they spawn 10 north of the counter and leave
        // from 10 east of that spawn point.
        Add<DineInCustomerManager>(counter, "customers", new List<CustomerProfile>(), "sittingDineInCustomers", new List<CustomerProfile>(),
            "availableTables", new List<DiningTableProfile>(), "customerPrefab", customer.GetComponent<CustomerProfile>(),
            "maxCustomersAtOnce", 2, "spawnPos", Obj("CustomerSpawn", 0, 20).transform, "exitingPos", Obj("CustomerExit", 10, 20).transform,
            "noSeatError", Obj("NoSeatError", 0, 10, active: false), "customerPlacingOffset", 1f, "spawnDelay", 8f, "startSystem", true);
        var door = Obj("Door", 0, 15);
        // An arriving customer stays inside for the 0.3 s the door takes to open.
        door.AddComponent<BoxCollider>().size = new Vector3(4, 2, 4);
        // The box is 4 by 4, shifted 0.5 north of the door centre, and made a trigger after
        // sizing; GetComponent finds the box added just above.
        door.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0.5f);
        door.GetComponent<BoxCollider>().isTrigger = true;
        Add<DoorHelper>(door, "doorPivot", Obj("DoorPivot", 0, 15, door).transform, "openingDelay", 0.3f, "openingAngle", 90f, "closingAngle", -90f);
        // The table starts inactive and is given to the unlock point below as its associatedItem.
        var table = Obj("Table", -6, 10, active: false);
        var seats = new List<SittingPoint>();
        // Four seats, one at each corner 1 unit from the table centre (-6, 10) on both axes; each
        // keeps its own trash stack.
        foreach (var (x, z) in new[] { (-7f, 9f), (-5f, 9f), (-7f, 11f), (-5f, 11f) })
        {
            var seat = Obj("Seat", x, z, table);
            seats.Add(Add<SittingPoint>(seat, "stackingHandler", Stack("SeatTrash", x, z, seat), "cashGenerationSystem", cashPile));
        }
        Add<DiningTableProfile>(table, "sittingPoints", seats.ToArray());

        var unlock = Obj("TableUnlock", -5, 0);
        var unlockFiller = Obj("UnlockFiller", -5, 0, unlock).AddComponent<Image>();
        // The unlock collider is the trigger Zone makes inside this argument list, so it exists
        // before the fields are set.
        Add<UnlockProfile>(unlock, "prefsId", 1, "itemPrice", 100, "priceFiller", unlockFiller, "associatedItem", table,
            "fillerCanvas", unlockFiller.gameObject, "unlockCol", Zone(unlock, 1.5f), "tweenDelay", 0.2f, "cashGivingDelay", 0.1f,
            "priceText", Text("UnlockPrice", unlock), "cashPrefab", note, "cashTweenPos", unlock.transform, "easeType", DG.Tweening.Ease.Linear);

        var hrUnlock = Obj("HRUnlock", -10, 0);
        var hrFiller = Obj("HRFiller", -10, 0, hrUnlock).AddComponent<Image>();
        // Same layout as the table unlock with prefsId 2 and price 1000; its item, the HR object,
        // is created active.
        Add<UnlockProfile>(hrUnlock, "prefsId", 2, "itemPrice", 1000, "priceFiller", hrFiller, "associatedItem", Obj("HR", -10, 5),
            "fillerCanvas", hrFiller.gameObject, "unlockCol", Zone(hrUnlock, 1.5f), "tweenDelay", 0.2f, "cashGivingDelay", 0.1f,
            "priceText", Text("HRPrice", hrUnlock), "cashPrefab", note, "cashTweenPos", hrUnlock.transform, "easeType", DG.Tweening.Ease.Linear);

        // The kitchen: the reception with its delivery zone, the stock and its pick-up zone
        var kitchen = Obj("Kitchen", 4, 6);
        var reception = Obj("Reception", 4, 6, kitchen);
        // Tagged DoneFood and given a 2-unit trigger zone.
        var doneFood = Stack("DoneFood", 4, 6, reception, "DoneFood");
        Zone(doneFood.gameObject, 2f);
        var trays = Stack("CleanTrays", 4, 5, reception);
        // Three trays, each listed as itself (no food), holding an active Clean child and an
        // inactive Dirty one.
        for (var i = 0; i < 3; i++)
        {
            var tray = Item("Tray", trays);
            Add<TrayProfile>(tray.gameObject, "cleanTray", Obj("Clean", 4, 5, tray.gameObject), "dirtyTray", Obj("Dirty", 4, 5, tray.gameObject, active: false));
        }
        Add<ReceptionProfile>(reception, "servingTime", 1f, "helperObject", Obj("Helper", 4, 6, reception), "foodStack", doneFood,
            "trayStack", trays, "cashGenerationSystem", cashPile);
        var delivery = Obj("DeliveryZone", 4, 6, reception);
        Zone(delivery, 2f);
        // The delivery zone shares the reception's spot and is given the player's StackingSystem.
        Add<CollisionDetectionSystem>(delivery, "playerStackingSystem", player.GetComponent<StackingSystem>());
        var stock = Obj("Stock", 10, 6, kitchen);
        var stockItems = Stack("StockItems", 10, 6, stock);
        Item("Browny", stockItems, SandwichBuilder.SandwichType.Browny);
        Item("Cookie", stockItems, SandwichBuilder.SandwichType.Cookie);
        var trayItems = Stack("TrayItems", 10, 7, stock);
        // One tray item for every SandwichType value, in value order, each named after its value.
        foreach (var food in Enum.GetValues<SandwichBuilder.SandwichType>())
            Item(food.ToString(), trayItems, food);
        Add<StockSystem>(stock, "stackingHandler", stockItems, "trayStackingHandler", trayItems);
        var pickUp = Obj("PickUpZone", 10, 4, kitchen);
        Zone(pickUp, 2f);
        // ResourceSystem gets no fields set here.
        pickUp.AddComponent<ResourceSystem>();

        // The machines, south
        // The machine stands under its pivot, which stays off until its upgrade point is paid.
        var soupPivot = Obj("SoupPivot", -4, -6, active: false);
        var soupMachine = Obj("SoupMachine", -4, -6, soupPivot);
        var soupStack = Stack("SoupStack", -4, -6, soupMachine);
        // The machine's own 2-unit trigger is its triggeringCol; its food template is the Soup
        // prefab, whose SandwichBuilder type is Sandwich.
        var soupProfile = Add<SoupMachineProfile>(soupMachine, "prefId", 1, "machinePivot", soupPivot.transform,
            "workingDelay", 1.5f, "freeSyncDelay", 2f, "changeInSize", 1.1f, "originalSize", 1f, "foodProfile", soup,
            "workingVfx", Obj("SoupVfx", -4, -6, soupMachine, active: false), "stackingHandler", soupStack,
            "workingFillerImage", Obj("SoupFiller", -4, -6, soupMachine).AddComponent<Image>(), "maxText", Obj("MaxText", -4, -6, soupMachine),
            "triggeringCol", Zone(soupMachine, 2f), "additionalMachines", new[] { Obj("SecondPot", -5, -6, soupMachine, active: false) });
        Add<MachineFiringSystem>(managers, "soupMachine", soupProfile);

        var sink = Obj("Sink", 4, -6);
        Zone(sink, 2f);
        var clean = Stack("CleanStack", 5, -6, sink);
        var dirty = Stack("DirtyStack", 3, -6, sink);
        // Three dirty dishes to start, against numberOfDishes 5.
        for (var i = 0; i < 3; i++) Item("DirtyDish", dirty);
        var sinkWorker = Obj("SinkWorker", 4, -7, sink);
        // The sink worker's Animator is added disabled.
        sinkWorker.AddComponent<Animator>().enabled = false;
        sinkWorker.AddComponent<AIProfile>();
        sinkWorker.AddComponent<VanityControl>();
        Add<SinkMachineProfile>(sink, "numberOfDishes", 5, "machinePivot", Obj("SinkPivot", 4, -6, sink).transform, "changeInSize", 1.1f,
            "originalSize", 1f, "cleanStack", clean, "dirtyStack", dirty, "washingDelayPerDish", 0.5f, "dishPrefab", dish,
            "workerObj", sinkWorker, "workingVfx", Obj("SinkVfx", 4, -6, sink, active: false), "prefsId", 1,
            "workerTask", Obj("SinkTask", 4, -8, sink).transform);
        var belt = Obj("Conveyor", 0, -6).AddComponent<MeshRenderer>();
        Add<TextureAnimate>(belt.gameObject, "renderer", belt, "speedY", 0f);

        // Upgrade points
        var machineUpgrade = Obj("MachineUpgrade", -4, -10);
        Zone(machineUpgrade, 1.5f);
        // The upgrade point is tied to the soup machine's profile and costs 60.
        Add<MachineUpgradeProfile>(machineUpgrade, "prefsId", 1, "soupMachine", soupProfile, "cashPrefab", note, "upgradePrice", 60,
            "priceText", Text("MachinePrice", machineUpgrade), "priceFiller", Obj("MachineFiller", -4, -10, machineUpgrade).AddComponent<Image>(),
            "unLockFX", Obj("MachineFx", -4, -10, machineUpgrade).AddComponent<ParticleSystem>(), "animationsSection", machineUpgrade.transform,
            "cashTweenPos", machineUpgrade.transform, "tweenDelay", 0.1f);
        var receptionUpgrade = Obj("ReceptionUpgrade", 6, 10);
        Zone(receptionUpgrade, 1.5f);
        var perk = Obj("ReceptionPerk", 6, 10, receptionUpgrade);
        // The PerksProfile is added inside this argument list, so it exists with its fields before
        // the upgrade's fields are set.
        Add<ReceptionUpgradeProfile>(receptionUpgrade, "receptionProfile", reception.GetComponent<ReceptionProfile>(), "cashPrefab", note,
            "PrefString", "Reception", "extraCashPos", Obj("ExtraCash", 6, 10, receptionUpgrade).transform,
            "perksProfile", Add<PerksProfile>(perk, "perkName", "ReceptionProfit", "perksHolder", perk, "perkText", Obj("PerkText", 6, 10, perk)));
        var itemRow = Obj("ItemUpgrade", 0, 0, hud);
        // ToArray runs the lazy Select at once, so Tick0 to Tick2 are built exactly once and in
        // order, each with Pending shown and Done hidden.
        var ticks = Enumerable.Range(0, 3).Select(i =>
        {
            var tick = Obj("Tick" + i, 0, 0, itemRow);
            return Add<UpgradeTick>(tick, "unDone", Obj("Pending", 0, 0, tick), "done", Obj("Done", 0, 0, tick, active: false));
        }).ToArray();
        Add<ItemUpgradeProfile>(itemRow, "priceIncrementMultiplier", 0.5f, "priceText", Text("ItemPrice", itemRow),
            "typeText", Text("ItemLevel", itemRow), "blocker", Obj("Blocker", 0, 0, itemRow), "upgradeTicks", ticks);

        // Workers, east: the grill makes what they carry to the drop counter
        var grill = Obj("Grill", 12, -4);
        // Only the grill gets an itemPrefab (Soup) and a workInterval of 3; the three counters
        // differ in CounterType.
        Add<CounterHandlerProfile>(grill, "pivotPos", grill.transform, "stackingHandler", Stack("GrillStack", 12, -4, grill),
            "CounterType", CounterType.SoupMachine, "curResourceType", _Scripts.Enumerators.ResourceType.Burger,
            "targetPosForWorkers", Obj("GrillSpot", 12, -3, grill).transform, "itemPrefab", soup, "workInterval", 3f);
        var trayCounter = Obj("TrayCounter", 14, -4);
        Add<CounterHandlerProfile>(trayCounter, "pivotPos", trayCounter.transform, "stackingHandler", Stack("TrayCounterStack", 14, -4, trayCounter),
            "CounterType", CounterType.TrayPicking, "curResourceType", _Scripts.Enumerators.ResourceType.Burger,
            "targetPosForWorkers", trayCounter.transform);
        var dropCounter = Obj("DropCounter", 12, 4);
        var dropStack = Stack("DropStack", 12, 4, dropCounter);
        // Set on the field directly, not through Host.Set; only the drop stack is a receiving
        // counter.
        dropStack.isReceivingCounter = true;
        Add<CounterHandlerProfile>(dropCounter, "pivotPos", dropCounter.transform, "stackingHandler", dropStack,
            "CounterType", CounterType.DineIn, "targetPosForWorkers", dropCounter.transform);
        Add<WaitingForTask>(Obj("WorkerWait", 14, -8), "taskPos", Obj("WorkerWaitSpot", 14, -8).transform);
        // The worker template is the prefab's WorkerSystem; at most one worker, from one spawn
        // point, with both lists empty at the start.
        Add<WorkersManager>(Obj("WorkersManager", 0, 0), "allCounters", new List<CounterHandlerProfile>(), "curWorkers", new List<WorkerSystem>(),
            "workerPrefab", workerSystem, "maxWorkerAllowed", 1, "spawnPositions", new[] { Obj("WorkerSpawn", 14, -10).transform });

        // Drive-thru, far east: cars come up from the south and wait at the window
        var carSpawn = Obj("CarSpawn", 20, -20);
        // At most 2 cars, one every 3 s, from the spawn 20 south of the window.
        Add<DriveThruCustomerManager>(Obj("DriveThru", 20, -20), "cars", new List<CarProfile>(), "carPrefab", car.GetComponent<CarProfile>(),
            "carSpawnPos", carSpawn.transform, "maxCarsAllowed", 2, "carSpawningDelay", 3f, "startSystem", true);
        var window = Obj("DriveThruWindow", 20, 0);
        window.layer = 8;
        Zone(window, 1f, false);
        // A 10-wide trigger tagged Bounds, 10 units south of the car spawn.
        var bounds = Obj("Bounds", 20, -30, tag: "Bounds");
        bounds.AddComponent<BoxCollider>().size = new Vector3(10, 2, 2);
        bounds.GetComponent<BoxCollider>().isTrigger = true;

        // Tutorial
        var waypoint = Add<WaypointMarker>(Obj("Waypoint", 0, 0), "offset", Vector3.up * 2);
        // ArrowPointer gets no fields set here.
        var arrow = Add<ArrowPointer>(Obj("Arrow", 0, 0, player));
        Add<MonetizationSpendManager>(managers, "officeUpgradePoint", Obj("OfficeUpgrade", -10, -10, active: false));
        // startingCash is the cash pile, apart from startingCashAmount 50; playerTransforms and
        // startPos are both the player's transform, and trayPickTarget starts inactive.
        Add<BoardingManager>(managers, "startingCashAmount", 50, "playerTransforms", player.transform,
            "onBoardPos", Obj("OnBoard", 0, 2).transform, "startPos", player.transform, "cameraChanger", cameraChanger, "inGameUI", hud,
            "waypointMarker", waypoint, "arrowPointer", arrow, "startingCash", cashPile, "missionText", MissionText, "tableUnlockTarget", unlock.transform,
            "dineCounterUnlockTarget", counter.transform, "machineUnlockTarget", machineUpgrade.transform, "sinkUnlockTarget", sink.transform,
            "soupPickPos", soupMachine.transform, "trayPickPos", stock.transform, "trayPickTarget", Obj("TrayPickTarget", 10, 6, active: false).transform,
            "counterDineDropPos", reception.transform, "takeDineOrderPos", counter.transform, "hrUnlockPos", hrUnlock.transform,
            "upgradeOfficePos", Obj("Office", -10, -10).transform, "addCashierPos", Obj("HRDesk", -10, 6).transform, "cleanTablePos", table.transform,
            "cleanDishPos", sink.transform, "trashDropPos", Obj("TrashBin", -8, 4).transform, "extraCounters", new[] { Obj("ExtraCounter", 8, 12) });

        // The Facebook example menus and the SDK start-up
        var menus = Obj("FacebookMenus", 0, 0);
        // Each menu type is looked up by its full name in the assembly that holds SdkInit;
        // Assembly.GetType gives null for a name it lacks.
        foreach (var menu in new[] { "AppEvents", "AppLinks", "AccessTokenMenu", "LogView" })
            menus.AddComponent(typeof(SdkInit).Assembly.GetType("Facebook.Unity.Example." + menu));
        Obj("Sdk", 0, 0).AddComponent<SdkInit>();

        // Only now do the scene's components wake, with all fields already set; the prefabs root
        // is never activated.
        scene.SetActive(true);
    }
}
