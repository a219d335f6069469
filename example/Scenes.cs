// The start's scenes: builds what the game's scene files hold (objects, their fields and wiring), as
// the host loads them: 0 "Init", 1 "Menu", 2 "Game"; the prefabs sit under an inactive persistent holder.
using System.Collections.Generic;
using Chronos;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.IAP;
using WelbeVel.Menus;
using WelbeVel.Rateme;

public static class Scenes
{
    // The car each level is played with (GameData.cars: bus, truck with trailer, the in-app car).
    public static readonly int[] levelCar = { 0, 1 };
    /// <summary>
    /// Created by BuildInit, inactive and kept across scene loads; every prefab helper parents to
    /// it, so BuildInit must run before them.
    /// </summary>
    static GameObject holder;
    /// <summary>
    /// Tree prefab under the holder, used by BuildGame's generator, so Init has to be built before
    /// Game.
    /// </summary>
    static GameObject tree;

    /// <summary>
    /// Registration order sets the build indexes, so Program's LoadScene(0) builds Init.
    /// </summary>
    public static void Register()
    {
        SceneManager.AddScene("Init", BuildInit);
        SceneManager.AddScene("Menu", BuildMenu);
        SceneManager.AddScene("Game", BuildGame);
    }

    /// <summary>
    /// The position is set after parenting, so x, y and z are local to the parent, or world
    /// coordinates when there is none.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        if (tag != null)
            go.tag = tag;
        return go;
    }

    /// <summary>
    /// Returns the GameObject rather than the collider so calls can be chained; centerY shifts the
    /// box only vertically.
    /// </summary>
    static GameObject Box(GameObject go, Vector3 size, float centerY = 0, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = new Vector3(0, centerY, 0);
        box.isTrigger = trigger;
        return go;
    }

    static Text Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// The GameObject's name is what Program.Tap matches against.
    /// </summary>
    static Button Tap(string name, GameObject parent, UnityAction onClick)
    {
        var button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static void BuildInit()
    {
        holder = Make("Prefabs");
        // Unity delays Awake on components added under an inactive object, so the prefabs' Awake
        // logic waits until they are instantiated or activated.
        holder.SetActive(false);
        Object.DontDestroyOnLoad(holder);
        tree = Make("Tree", holder);
        tree.AddComponent<MeshRenderer>();

        var bus = Vehicle<BusPlayer>("Bus", 10f);
        // Only the bus gets BusOffRoad, with a 30 degree angle.
        bus.gameObject.AddComponent<BusOffRoad>().offRoadAngle = 30f;
        var truck = Vehicle<CarPlayer>("Truck", 4f);
        Trailer(truck);
        var sportCar = Vehicle<CarPlayer>("SportCar", 4f);
        // The sport car differs from the truck body only in its 15 maximum speed and in having no
        // trailer.
        sportCar.GetComponent<BikeControl>().maxSpeed = 15f;

        var passenger = Make("Passenger", holder);
        passenger.AddComponent<Animator>();
        // Two parking spots at z 20 and 40 along the mission; each hit box sits 4.5 before or
        // after the spot's centre.
        var parking = MakeMission("Parking", 60f, 30f);
        parking.parkSpot = new[] { Spot<ParkSpot>(parking, 20f, 4.5f), Spot<ParkSpot>(parking, 40f, 4.5f) };
        var busRoute = MakeMission("BusRoute", 90f, 45f);
        var load = Spot<BusStop>(busRoute, 20f, 4.5f);
        // The spawner sits 5 m to the side of the loading stop and spawns 3 passengers; the prefab
        // field takes the Character on the passenger object that already has the Animator.
        load.AiSpawn = Make("AiSpawn", load.gameObject, 5f).AddComponent<AiSpawn>();
        load.AiSpawn.total = 3;
        load.AiSpawn.passengerPrefab = passenger.AddComponent<Character>();
        var unload = Spot<BusStop>(busRoute, 60f, 4.5f);
        unload.unload = true;
        // Order matters here: the loading stop at z 20 comes before the unloading stop at z 60.
        busRoute.parkSpot = new ParkSpot[] { load, unload };
        var cargo = MakeMission("Cargo", 60f, 30f);
        // Cargo has a single spot whose hit boxes are only 1.5 from its centre.
        cargo.parkSpot = new[] { Spot<ParkSpot>(cargo, 30f, 1.5f) };

        var managers = Make("Managers");
        // Array order is what levelCar and the garage's carIndex refer to: 0 bus, 1 truck, 2 sport
        // car.
        managers.AddComponent<GameData>().cars = new[] { bus, truck, sportCar };
        var levels = managers.AddComponent<LevelManager>();
        // The same LevelMissions objects fill both the easy and the hard lists, so both
        // difficulties play identical missions and differ only in their records.
        var level0 = new LevelManager.LevelMissions { missions = new[] { parking, busRoute }, starsToComplete = 2 };
        var level1 = new LevelManager.LevelMissions { missions = new[] { cargo }, starsToComplete = 1 };
        levels.levelMissionsEasy = new List<LevelManager.LevelMissions> { level0, level1 };
        levels.levelMissionsHard = new List<LevelManager.LevelMissions> { level0, level1 };
        var audio = managers.AddComponent<AudioManager>();
        audio.musicAudioSource = Make("Music", managers).AddComponent<AudioSource>();
        audio.fxAudioSource = Make("FX", managers).AddComponent<AudioSource>();
        managers.AddComponent<AchievementsManager>();
        managers.AddComponent<AnalyticsManager>();
        var social = managers.AddComponent<SocialManager>();
        // One board for each difficulty and level, with id "board." plus the key.
        foreach (var key in new[] { "Easy0", "Easy1", "Hard0", "Hard1" })
            social.leaderBoards.Add(new SocialManager.LeaderBoard { key = key, id = "board." + key });
        managers.AddComponent<LoadingScreen>();
        var rateme = managers.AddComponent<RatemeHandler>();
        rateme.panel = Make("RatePanel", managers);
        // The NoThanks button calls DisableRateme; the panel starts hidden, and Status reports
        // rate=open only while it is active.
        Tap("NoThanks", rateme.panel, rateme.DisableRateme);
        rateme.panel.SetActive(false);
        // This product id matches the garage buy button built in BuildMenu.
        managers.AddComponent<vg_IAPManagers>().products.Add(new vg_IAPManagers.IAPProduct { id = "car.sport" });

        var ads = Make("Ads");
        ads.AddComponent<HeyzapHandler>().publisherId = "example-publisher";
        var adsManager = ads.AddComponent<AdsManager>();
        // One HeyzapAd each for banner, interstitial and rewarded video, sharing the Ads object's
        // HeyzapHandler.
        adsManager.bannerAd = Ad(ads, AdsManager.AdType.BANNER);
        adsManager.interstitialAd = Ad(ads, AdsManager.AdType.INTERSTITIAL);
        adsManager.rewardedAd = Ad(ads, AdsManager.AdType.REWARDED_VIDEO);

        var init = Make("Initialization").AddComponent<Initialization>();
        init.logoTime = 1f;
        // Program.Status reads this slider to print the loading progress.
        init.slider = Make("LogoSlider", init.gameObject).AddComponent<Slider>();
        init.onAuthenticate.AddListener(() => Debug.Log("Signed in"));
    }

    static BaseAd Ad(GameObject ads, AdsManager.AdType type)
    {
        // The child object is named after the ad type.
        var ad = Make(type.ToString(), ads).AddComponent<HeyzapAd>();
        ad.adType = type;
        return ad;
    }

    static T Vehicle<T>(string name, float length) where T : CarPlayer
    {
        // Root collider 2 wide, 0.8 high and length long, tagged Car; the Body child below is
        // tagged Car_Coll and is 0.2 bigger each way and 0.2 shorter.
        var go = Box(Make(name, holder, tag: "Car"), new Vector3(2f, 0.8f, length));
        go.AddComponent<Rigidbody>();
        go.AddComponent<BikeControl>();
        go.AddComponent<AudioSource>();
        var offRoad = go.AddComponent<OffRoad>();
        // Leaving what HoverOver tracks raises its onHoverOut event, which calls
        // OffRoad.OnOffRoad.
        go.AddComponent<HoverOver>().onHoverOut.AddListener(offRoad.OnOffRoad);
        Box(Make("Body", go, tag: "Car_Coll"), new Vector3(2.2f, 0.6f, length + 0.2f));
        // The visible wheel follows the WheelCollider object placed 0.2 lower at the same spot,
        // with the car as its suspension reference.
        var wheel = Make("Wheel", go, 1f, 0, 1f).AddComponent<FollowWheelRotation>();
        wheel.target = Make("WheelCollider", go, 1f, -0.2f, 1f).transform;
        wheel.suspensionReference = go.transform;
        var car = go.AddComponent<T>();
        car.gameOverHitSound = new AudioClip("crash");
        return car;
    }

    static void Trailer(CarPlayer truck)
    {
        // The trailer is a trigger box 6 m behind the truck's origin, tagged Trailer and parented
        // to the truck.
        var trailer = Box(Make("Trailer", truck.gameObject, 0, 0, -6f, "Trailer"), new Vector3(2.4f, 3f, 7f), 0, true);
        trailer.AddComponent<Rigidbody>();
        var checker = trailer.AddComponent<TrailerCarChecker>();
        // Two cargo cars, 1.5 before and 1.5 behind the trailer's centre, are the objects the
        // decoupler is given.
        trailer.AddComponent<AdditionalTrailerDecoupler>().nullifyParentObjects = new[] { Cargo(trailer, -1.5f), Cargo(trailer, 1.5f) };
        // The truck's multi checker lists the one trailer checker.
        truck.gameObject.AddComponent<MultipleTrailerCarChecker>().carCheckers = new[] { checker };
    }

    static GameObject Cargo(GameObject trailer, float z)
    {
        var cargo = Box(Make("CargoCar", trailer, 0, 1f, z, "Cargo"), new Vector3(1.8f, 1f, 2.5f));
        cargo.AddComponent<Rigidbody>();
        return cargo;
    }

    static Mission MakeMission(string name, float time, float record)
    {
        var mission = Make(name, holder).AddComponent<Mission>();
        mission.missionTime = time;
        mission.recordTime = record;
        // Spawn point half a metre above the mission origin.
        mission.spawnPoint = Make("SpawnPoint", mission.gameObject, 0, 0.5f).AddComponent<SpawnPoint>();
        return mission;
    }

    // A spot whose two hit boxes hold a vehicle parked within a metre of its centre.
    static T Spot<T>(Mission mission, float z, float reach) where T : ParkSpot
    {
        // Named by type and z, for example "ParkSpot20" or "BusStop60", so spots within one
        // mission get distinct names.
        var go = Make(name: typeof(T).Name + z, parent: mission.gameObject, z: z);
        // Deactivated before the components are added: this keeps the spot off even after its
        // mission copy is active, and delays ParkSpot.Awake, which uses parkTimer, until parkTimer
        // has been assigned below.
        go.SetActive(false);
        var spot = go.AddComponent<T>();
        // Two hit boxes at +reach and -reach along z; with reach 4.5 a spot at z 20 has them at
        // 24.5 and 15.5 in mission space.
        spot.hitBoxes = new[] { HitBox(go, reach), HitBox(go, -reach) };
        var timerObject = Make("Timer", go, 0, 3f);
        // Bus stops get a BusParkTimer that counts passengers, other spots a plain ParkTimer; the
        // result is typed as ParkTimer.
        var timer = spot is BusStop ? timerObject.AddComponent<BusParkTimer>() : timerObject.AddComponent<ParkTimer>();
        if (timer is BusParkTimer busTimer)
            busTimer.countPassengers = true;
        timer.image = timerObject.AddComponent<Image>();
        // Five timer sprites, named 0 to 4.
        timer.timeSprites = new[] { new Sprite("0"), new Sprite("1"), new Sprite("2"), new Sprite("3"), new Sprite("4") };
        timer.tickSound = new AudioClip("tick");
        timer.completeSound = new AudioClip("complete");
        spot.parkTimer = timer;
        return spot;
    }

    static ParkHitBox HitBox(GameObject spot, float z)
    {
        // Unit-cube trigger half a metre up.
        return Box(Make("HitBox", spot, 0, 0.5f, z), Vector3.one, 0, true).AddComponent<ParkHitBox>();
    }

    static void BuildMenu()
    {
        var menus = Make("Menus").AddComponent<MenuManager>();
        var garage = Make("Garage", menus.gameObject).AddComponent<GarageMenu>();
        // carIndex 2 is the sport car in GameData.cars, the car that the "car.sport" purchase
        // unlocks.
        garage.carIndex = 2;
        var buy = Make("BuyCar", garage.gameObject).AddComponent<IAPCarButton>();
        buy.productId = "car.sport";
        buy.garageMenu = garage;
        buy.gameObject.AddComponent<Button>().onClick.AddListener(buy.OnClick);
        menus.menus.Add(new MenuManager.Menu { name = "Garage", menu = garage.gameObject });
    }

    static void BuildGame()
    {
        var camera = Make("Main Camera", null, 0, 5f, -10f, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<BikeCamera>();
        camera.AddComponent<CameraFilterPack_TV_VHS>();
        var clock = Make("Clock").AddComponent<GlobalClock>();
        // The ground is 60 wide and 320 long, centred at z 140, so it spans z -20 to 300 and
        // covers every mission spot and tree spot; its tag is kept as spelt.
        Box(Make("Ground", null, 0, -0.5f, 140f, "FloorTriger"), new Vector3(60f, 1f, 320f));

        var gameManager = Make("GameManager").AddComponent<GameManager>();
        gameManager.clock = clock;
        // Indexes into this scene's menus list, so they depend on the order of the Add calls
        // below: 0 is MissionFailed, 1 is MissionCompleted.
        gameManager.GameOverMenuName = 0;
        gameManager.GameFinishMenuName = 1;
        gameManager.gameMusic = new AudioClip("music");
        gameManager.missionfinishSounds = new AudioClip("finish");
        gameManager.missionFailedSounds = new AudioClip("failed");

        var hud = Make("HUD").AddComponent<GameHud>();
        hud.timerUI = Make("Timer", hud.gameObject).AddComponent<TimerUI>();
        hud.timerUI.timerText = hud.timerUI.gameObject.AddComponent<Text>();
        hud.countDown = Make("CountDown", hud.gameObject).AddComponent<CountDown>();
        hud.countDown.countDownText = Label("CountDownText", hud.countDown.gameObject);
        hud.healthBar = Make("Health", hud.gameObject).AddComponent<Slider>();
        hud.objectiveText = Label("Objective", hud.gameObject);
        hud.parkingArrow = Make("ParkingArrow", hud.gameObject);
        var finder = Make("SpotFinderHolder");
        finder.AddComponent<FollowPosition>().offset = new Vector3(0, 3f, 0);
        hud.spotFinder = Make("SpotFinder", finder).AddComponent<Arrow>();

        var menus = Make("Menus").AddComponent<MenuManager>();
        var failed = Make("MissionFailed", menus.gameObject).AddComponent<MissionFailedMenu>();
        failed.missionFailText = Label("FailText", failed.gameObject);
        Tap("Rewind", failed.gameObject, failed.Rewind);
        var done = Make("MissionCompleted", menus.gameObject).AddComponent<MissionCompletedMenu>();
        done.currentTime = Label("Time", done.gameObject);
        done.yourBestTime = Label("BestTime", done.gameObject);
        done.adRewardText = Label("AdReward", done.gameObject);
        done.stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var star = Label("Star" + (i + 1), done.gameObject);
            star.text = "*";
            done.stars[i] = star.gameObject;
        }
        Tap("Next", done.gameObject, done.Next);
        var watch = Make("WatchAd", done.gameObject).AddComponent<RewardedVideoAd>();
        watch.gameObject.AddComponent<Button>().onClick.AddListener(watch.OnClick);
        // A finished rewarded video calls GameManager.RewardVideo.
        watch.rewardEvent.AddListener(gameManager.RewardVideo);
        menus.menus.Add(new MenuManager.Menu { name = "MissionFailed", menu = failed.gameObject });
        menus.menus.Add(new MenuManager.Menu { name = "MissionCompleted", menu = done.gameObject });
        // Both result menus start hidden and are opened by index when a mission ends.
        failed.gameObject.SetActive(false);
        done.gameObject.SetActive(false);

        // Cone at x 8, z 10, with a 0.5 box lifted 0.25 so it rests on the ground and an 8 by 8
        // trigger Range around it.
        var cone = Box(Make("Cone", null, 8f, 0, 10f), new Vector3(0.5f, 0.5f, 0.5f), 0.25f);
        cone.AddComponent<Rigidbody>();
        cone.AddComponent<AudioSource>().clip = new AudioClip("cone hit");
        Box(Make("Range", cone), new Vector3(8f, 2f, 8f), 0.5f, true);
        var iconHolder = Make("IconHolder", cone, 0, 1f);
        var destructCone = cone.AddComponent<DestructCone>();
        destructCone.iconHolder = iconHolder.transform;
        destructCone.warningIcon = Make("WarningIcon", iconHolder).transform;
        // Road sign at x -8, z 50, a 3 m high box lifted 1.5, with a Post and Light child.
        var sign = Box(Make("RoadSign", null, -8f, 0, 50f), new Vector3(0.5f, 3f, 0.5f), 1.5f);
        sign.AddComponent<Rigidbody>();
        sign.AddComponent<AudioSource>().clip = new AudioClip("sign hit");
        sign.AddComponent<MeshRenderer>();
        Make("Light", Make("Post", sign));
        sign.AddComponent<DestructRoadsign>();

        // Trees along the road, placed by the editor-time generator as the scene was saved.
        for (int i = 0; i < 4; i++)
            Make("TreeSpot", null, -20f, 0, 20f + 40f * i, "TreeSpot").AddComponent<MeshRenderer>();
        var generator = Make("ObjectGenerator");
        // The generator stays inactive; Generate(true) is called directly to place the persistent
        // tree prefab on the TreeSpot objects at z 20, 60, 100 and 140.
        generator.SetActive(false);
        var tagPrefab = new ObjectGenerator.TagPrefab { tag = "TreeSpot", isPrimaryObject = true };
        tagPrefab.prefabs.Add(tree);
        generator.AddComponent<ObjectGenerator>().tagPrefabs.Add(tagPrefab);
        generator.GetComponent<ObjectGenerator>().Generate(true);
    }
}
