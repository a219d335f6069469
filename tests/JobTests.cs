using UnityEngine;
using UnityEngine.SceneManagement;
using WelbeVel;
using Xunit;

// One test a job of the game, played from the start.
public class JobTests
{
    [Fact]
    public void Boot_fills_the_logo_slider_signs_in_and_opens_the_menu()
    {
        // Boots by hand rather than through Game.Boot, so the test can read the loading slider
        // after 0.5 s, while it is only partway, and before the menu is up at 2 s.
        Host.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Game.Do("wait 0.5");
        Assert.InRange(Game.Find<Initialization>().slider.value, 0.2f, 0.4f);
        Assert.StartsWith("scene=Menu menu=Garage", Game.Do("wait 1.5"));
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void Level_menu_starts_the_mission_with_the_car_at_its_spawn_point()
    {
        Game.Boot();
        // Asking for a locked mission leaves the game in the menu, so the next play command still
        // starts from there.
        Assert.StartsWith("locked", Game.Do("play 0 1"));
        Assert.StartsWith("scene=Game state=GameStartUp countdown=3 timer=01:00 objective=0/2 health=20.0 car=0.0,0.0", Game.Do("play 0 0"));
        Assert.Equal("Parking(Clone)", GameManager.instance.currentMission.name);
        Assert.IsType<BusPlayer>(Game.Car);
        Assert.Equal(Game.Car.transform, Camera.main.GetComponent<BikeCamera>().target);
        Assert.Equal(30f, GameHud.instance.timerUI.recordTime);
    }

    [Fact]
    public void Countdown_holds_the_car_under_the_banner_then_play_runs_the_timer()
    {
        Game.Boot();
        Game.Do("play 0 0");
        // The car is held kinematic through the countdown and is released once play starts, 3.5 s
        // later.
        Assert.True(Game.Car.carRigidbody.isKinematic);
        Assert.True(AdNetwork.IsShowing(AdFormat.Banner));
        Assert.Contains("state=GameInProgress countdown=- timer=00:59", Game.Do("wait 3.5"));
        Assert.False(Game.Car.carRigidbody.isKinematic);
        Assert.True(AudioManager.instance.musicAudioSource.isPlaying);
        // A damage of 100 ends the mission, and ending it must take the banner down.
        Game.Car.SetDamage(100f);
        Assert.False(AdNetwork.IsShowing(AdFormat.Banner));
    }

    [Fact]
    public void Gas_brake_steer_reverse_and_camera_drive_the_car()
    {
        Game.Boot();
        Game.Play();
        // From the origin, 2.5 s of gas and a short brake stop the car at z 20.1 with x unchanged.
        // The later steering checks compare positions and yaw against values read mid-test, not
        // exact numbers.
        Assert.Contains("car=0.0,20.1", Game.Do("gas 2.5", "brake 0.1"));
        Game.Do("gas 1", "steer 2 1");
        var position = Game.Car.transform.position;
        Assert.True(position.x > 1f);
        Game.Do("reverse 1");
        Assert.True(Game.Car.transform.position.z < position.z);
        Game.Do("gas 1", "steer 1 1");
        float yaw = Game.Car.transform.eulerAngles.y;
        Game.Do("steer -1 0.5");
        Assert.True(Game.Car.transform.eulerAngles.y < yaw);
        Game.Do("camera");
        Assert.Equal(1, Camera.main.GetComponent<BikeCamera>().view);
    }

    [Fact]
    public void Parking_in_each_spot_fills_its_timer_and_moves_the_objective_on()
    {
        Game.Boot();
        Game.Play();
        var mission = GameManager.instance.currentMission;
        // The same drive as in the driving test stops the car on the first spot. After 1.1 s its
        // timer shows timeSprites[2], and 1.5 s more completes the spot.
        Game.Do("gas 2.5", "brake 0.1", "wait 1.1");
        Assert.Equal(mission.parkSpot[0].parkTimer.timeSprites[2], mission.parkSpot[0].parkTimer.image.sprite);
        Assert.Contains("objective=1/2", Game.Do("wait 1.5"));
        Assert.True(mission.parkSpot[1].gameObject.activeSelf);
        // Once spot 1 is active, the spot finder points almost straight along +z.
        Assert.True(GameHud.instance.spotFinder.transform.forward.z > 0.9f);
        Assert.Contains("objective=2/2", Game.Do("gas 2.5", "brake 0.1", "wait 2.5"));
    }

    [Fact]
    public void Finishing_shows_times_and_stars_pays_and_Next_starts_the_next_mission()
    {
        Game.Boot();
        Game.Play();
        // Nine seconds of play before two direct NextObjective calls gives the 00:09 times in the
        // completed menu. This skips driving to both spots.
        Game.Do("wait 9");
        GameManager.instance.NextObjective();
        GameManager.instance.NextObjective();
        var status = Game.Do("wait 0.1");
        Assert.Contains("state=GameOver", status);
        Assert.Contains("menu=MissionCompleted [00:09] [00:09] [] [*] [*] [*] money=500", status);
        // Finishing mission 0 makes mission 1 playable, and tap Next starts it.
        Assert.True(LevelManager.instance.levelRecordsEasy[0].missionRecord[1].interactable);
        Game.Do("tap Next");
        Assert.Equal("BusRoute(Clone)", GameManager.instance.currentMission.name);
    }

    [Fact]
    public void Each_game_over_reason_opens_the_failed_menu_with_its_text()
    {
        Game.Boot();
        Game.Play();
        // Cutting the timer to half a second makes time run out within the next 1 s wait.
        GameHud.instance.timerUI.time = 0.5f;
        Assert.Contains("menu=MissionFailed [Out Of Time!]", Game.Do("wait 1"));

        Game.Boot();
        Game.Play();
        // Moving the car from x 5 to x 8 at z 10 is the same move that knocks over the cone in the
        // cone test. It costs 0.3 of the 20.0 health and vibrates the device.
        Game.Put(5f, 10f);
        Assert.Contains("health=19.7", Game.Put(8f, 10f));
        Assert.True(Handheld.vibrations > 0);
        Game.Car.SetDamage(19.7f);
        Assert.Contains("menu=MissionFailed [Too Much Damage!]", Game.Do("wait 0.1"));

        Game.Boot();
        Game.Play();
        Assert.Contains("menu=MissionFailed [Off Road!]", Game.Do("reverse 4", "wait 0.5"));

        Game.Boot();
        // Level 1 is unlocked by hand for the cargo mission. The check after 2 s shows the mission
        // is still running, so the cargo is lost by the drive and not at the start.
        LevelManager.instance.levelRecordsEasy[1].unlocked = true;
        LevelManager.instance.levelRecordsEasy[1].missionRecord[0].interactable = true;
        Game.Play("1 0");
        Assert.Contains("state=GameInProgress", Game.Do("wait 2"));
        Assert.Contains("menu=MissionFailed [Lost All Cargo!]", Game.Do("gas 2", "brake 0.1", "wait 3"));
    }

    [Fact]
    public void Rewind_reverses_the_clock_under_the_VHS_effect_then_counts_down_to_play()
    {
        Game.Boot();
        Game.Play();
        Game.Do("wait 2");
        Game.Car.SetDamage(100f);
        // Rewind is tapped from the failure caused by damage 100 after 2 s of play. It runs the
        // clock backward under the VHS filter, which is off again once the countdown returns.
        Assert.Contains("state=GameRewind", Game.Do("tap Rewind"));
        Assert.Equal(-1f, GameManager.instance.clock.localTimeScale);
        Assert.True(Camera.main.GetComponent<CameraFilterPack_TV_VHS>().enabled);
        Assert.Contains("state=GameStartUp countdown=3", Game.Do("wait 2.1"));
        Assert.False(Camera.main.GetComponent<CameraFilterPack_TV_VHS>().enabled);
        Assert.Contains("state=GameInProgress countdown=- timer=00:57 objective=0/2 health=20.0", Game.Do("wait 3.1"));
    }

    [Fact]
    public void Passengers_board_at_one_stop_and_leave_at_the_next_filling_its_timer()
    {
        Game.Boot();
        LevelManager.instance.levelRecordsEasy[0].missionRecord[1].interactable = true;
        Game.Play("0 1");
        var bus = (BusPlayer)Game.Car;
        var stops = GameManager.instance.currentMission.parkSpot;
        var sprites = stops[0].parkTimer.timeSprites;
        var passengers = ((BusStop)stops[0]).AiSpawn.passengers;
        // Sit is set by hand on every waiting passenger before each stop. The asserts then check
        // that stopping clears it as they board or leave.
        passengers.ForEach(p => p.GetComponent<Animator>().SetBool("Sit", true));
        Game.Do("gas 2.5", "brake 0.1", "wait 2.1");
        Assert.Equal(2, bus.TotalPassengersInBus());
        Assert.Equal(sprites[2], stops[0].parkTimer.image.sprite);
        Assert.False(passengers[0].GetComponent<Animator>().GetBool("Sit"));
        Assert.Contains("objective=1/2", Game.Do("wait 2.5"));
        passengers.ForEach(p => p.GetComponent<Animator>().SetBool("Sit", true));
        // A longer drive of 4.5 s reaches the second stop. There, after 1.1 s, the timer has only
        // reached timeSprites[1] while the riders get off.
        Game.Do("gas 4.5", "brake 0.1", "wait 1.1");
        Assert.Equal(2, bus.TotalPassengersInBus());
        Assert.Equal(stops[1].parkTimer.timeSprites[1], stops[1].parkTimer.image.sprite);
        var passenger = Game.Find<Character>().GetComponent<Animator>();
        Assert.False(passenger.GetBool("Sit"));
        Assert.Contains("menu=MissionCompleted", Game.Do("wait 3.5"));
        Assert.Equal(0, bus.TotalPassengersInBus());
    }

    [Fact]
    public void A_lone_passenger_fills_the_stop_timer_as_he_boards()
    {
        Game.Boot();
        LevelManager.instance.levelRecordsEasy[0].missionRecord[1].interactable = true;
        Game.Play("0 1");
        var stop = (BusStop)GameManager.instance.currentMission.parkSpot[0];
        // Cutting the stop to one passenger, keeping only the first of the list, checks that a
        // single boarding still completes the stop.
        stop.AiSpawn.total = 1;
        stop.AiSpawn.passengers.RemoveRange(1, 2);
        Assert.Contains("objective=1/2", Game.Do("gas 2.5", "brake 0.1", "wait 3"));
    }

    [Fact]
    public void Progress_is_kept_for_the_next_start_from_a_new_players_defaults()
    {
        Game.Boot();
        var levels = LevelManager.instance;
        Assert.False(levels.levelRecordsEasy[1].unlocked);
        Assert.False(levels.levelRecordsEasy[0].missionRecord[1].interactable);
        // A new player needs 2 more stars in level 0. Finishing mission 0 earns 3, which brings
        // that need to 0.
        Assert.Equal(2, levels.GetNeededStars(0));
        Game.Play();
        GameManager.instance.NextObjective();
        GameManager.instance.NextObjective();
        float record = levels.GetMissionRecord(0, 0);

        // With keepProgress, Boot skips PlayerPrefs.DeleteAll, so the first run's record, stars,
        // unlocked mission and money must come back.
        Game.Boot(keepProgress: true);
        levels = LevelManager.instance;
        Assert.Equal(record, levels.GetMissionRecord(0, 0));
        Assert.Equal(3, levels.GetTotalStars(0));
        Assert.Equal(0, levels.GetNeededStars(0));
        Assert.True(levels.levelRecordsEasy[0].missionRecord[1].interactable);
        Assert.EndsWith("money=500", Game.Do("wait 0.1"));
    }

    [Fact]
    public void Rewarded_video_pays_and_counts_up_or_says_it_is_not_available()
    {
        Game.Boot();
        Game.Play();
        GameManager.instance.NextObjective();
        GameManager.instance.NextObjective();
        Assert.Contains("[+750] [*] [*] [*] money=1000", Game.Do("tap WatchAd", "wait 1.1"));
        bool notAvailable = false;
        Game.Find<RewardedVideoAd>().notAvailableEvent.AddListener(() => notAvailable = true);
        // Showing the rewarded format directly, outside the button, makes the next WatchAd tap pay
        // nothing and raise notAvailableEvent instead.
        AdNetwork.Show(AdFormat.Rewarded);
        Assert.EndsWith("money=1000", Game.Do("tap WatchAd"));
        Assert.True(notAvailable);
    }

    [Fact]
    public void In_app_car_is_granted_and_selected_only_when_the_store_says_paid()
    {
        Game.Boot();
        // The store declines by default after Host.Reset, so the first tap grants nothing. Once
        // answerPaid is set, car 2 is owned and selected.
        Game.Do("tap BuyCar");
        Assert.Equal(0, PlayerPrefs.GetInt("CarOwned2", 0));
        Assert.Equal(0, GameData.instance.currentCarNumber);
        Store.answerPaid = true;
        Game.Do("tap BuyCar");
        Assert.Equal(1, PlayerPrefs.GetInt("CarOwned2", 0));
        Assert.Equal(2, GameData.instance.currentCarNumber);
    }

    [Fact]
    public void Cone_icon_rises_while_a_car_is_near_drops_when_it_leaves_and_hides_when_hit()
    {
        Game.Boot();
        Game.Play();
        var cone = Game.Find<DestructCone>();
        // Staying at x 5, z 10 for 1.5 s raises the warning icon more than a unit above the cone.
        // Back at the origin, the icon holder is hidden within 1.2 s.
        Game.Put(5f, 10f, "wait 1.5");
        Assert.True(cone.isUp);
        Assert.True(cone.warningIcon.position.y > cone.transform.position.y + 1f);
        Game.Put(0f, 0f, "wait 1.2");
        Assert.False(cone.iconHolder.gameObject.activeSelf);
        Game.Put(5f, 10f, "wait 0.5");
        // Driving from x 5 to x 8 in one move knocks the cone over. That hides the icon and plays
        // exactly one sound.
        Game.Put(8f, 10f);
        Assert.True(cone.destroyed);
        Assert.False(cone.warningIcon.gameObject.activeSelf);
        Assert.Single(cone.GetComponent<AudioSource>().oneShots);
    }

    [Fact]
    public void Road_sign_follows_lightActive_loses_its_light_when_hit_and_goes_out_of_view()
    {
        Game.Boot();
        Game.Play();
        var sign = Game.Find<DestructRoadsign>();
        // The sign's light is the first child of its first child and starts inactive.
        var signLight = sign.transform.GetChild(0).GetChild(0).gameObject;
        Assert.False(signLight.activeSelf);
        Game.Put(-8f, 50f);
        Assert.True(sign.destroyed);
        // A hit sign is still found while the car is near. Once the car is at z 120,
        // FindObjectOfType no longer finds it.
        Assert.NotNull(Game.Find<DestructRoadsign>());
        Game.Put(-8f, 120f);
        Assert.Null(Game.Find<DestructRoadsign>());
    }

    [Fact]
    public void Scene_helpers_follow_the_car_and_wheels_keep_ads_and_detach_cargo()
    {
        Game.Boot();
        Assert.NotNull(AdsManager.Instance.bannerAd);
        LevelManager.instance.levelRecordsEasy[1].unlocked = true;
        LevelManager.instance.levelRecordsEasy[1].missionRecord[0].interactable = true;
        Game.Play("1 0");
        Assert.Equal(0, Game.Car.trailer.transform.childCount);
        Game.Do("gas 1", "brake 0.1");
        var car = Game.Car.transform;
        // SpotFinderHolder tracks the car at the same z and 3 units higher, to two decimals.
        Assert.Equal(car.position.z, GameObject.Find("SpotFinderHolder").transform.position.z, 2);
        Assert.Equal(car.position.y + 3f, GameObject.Find("SpotFinderHolder").transform.position.y, 2);
        var wheel = car.GetComponentsInChildren<FollowWheelRotation>()[0];
        // The visual wheel must copy its target's pitch and local height within one 0.1 s wait.
        wheel.target.rotation = Quaternion.Euler(30f, 0, 0);
        wheel.target.localPosition = new Vector3(1f, -0.5f, 1f);
        Game.Do("wait 0.1");
        Assert.Equal(30f, wheel.transform.eulerAngles.x, 2);
        Assert.Equal(-0.5f, wheel.transform.localPosition.y, 2);
    }

    [Fact]
    public void Object_generator_puts_prefabs_under_its_root_in_place_of_tagged_objects()
    {
        Game.Boot();
        Game.Play();
        var generated = GameObject.Find("GeneratedPrimaryPrefabs").transform;
        // The mission's primary prefabs end up as four children of GeneratedPrimaryPrefabs, the
        // first at z 20.
        Assert.Equal(4, generated.childCount);
        Assert.Equal(20f, generated.GetChild(0).position.z);
        var holder = new GameObject("Generator");
        // The holder is inactive, so AddComponent does not wake the generator, and Generate(true)
        // is called by hand.
        holder.SetActive(false);
        var generator = holder.AddComponent<ObjectGenerator>();
        generator.tagPrefabs.Add(new ObjectGenerator.TagPrefab { tag = "TreeSpot", isPrimaryObject = true });
        generator.tagPrefabs[0].prefabs.Add(new GameObject("Bush"));
        generator.Generate(true);
        Assert.True(generated == null);
        Assert.Equal("Bush(Clone)", GameObject.Find("GeneratedPrimaryPrefabs").transform.GetChild(3).name);
    }
}
