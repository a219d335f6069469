// The start: plays the host's part. Registers the scenes (Scenes.cs), loads scene 0 and runs the
// player loop with the player's commands from standard input, one a line, and a status line after each.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Rateme;

public static class Program
{
    public static void Main()
    {
        // Scenes must be registered before any load, because LoadScene(0) builds the first
        // registered scene, Init.
        Scenes.Register();
        SceneManager.LoadScene(0);
        // Advances the host by one step before the first status line is printed.
        Host.Run(Host.step);
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.WriteLine(Run(line));
    }

    public static string Run(string line)
    {
        // Empty entries are dropped, so repeated spaces are ignored and a blank line only prints
        // the status.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return Status();
        // With no GameManager, or one without a car, car is null, and the five driving commands,
        // camera included, are refused here before any of them touches it.
        CarPlayer car = GameManager.instance != null ? GameManager.instance.currentCar : null;
        if (car == null && Array.IndexOf(new[] { "gas", "reverse", "brake", "steer", "camera" }, words[0]) >= 0)
            return "no car to drive";
        switch (words[0])
        {
            case "wait":
                // wait runs the host for the given seconds with no input held.
                Host.Run(Seconds(words[1]));
                break;
            case "gas":
            case "reverse":
                // gas holds full forward throttle and reverse full negative throttle; Hold
                // reapplies it before every step, and the throttle is reset afterwards so it
                // doesn't stay on.
                float throttle = words[0] == "gas" ? 1f : -1f;
                Hold(Seconds(words[1]), () => car.Accelerate(throttle));
                car.ResetThrottle();
                break;
            case "brake":
                // The brake is set once, held for the whole run, then released.
                car.Brake(true);
                Host.Run(Seconds(words[1]));
                car.ResetBrake();
                break;
            case "steer":
                // The first argument is the steering amount, parsed like seconds with a dot
                // decimal point in any locale; the second is how long to hold it.
                float amount = Seconds(words[1]);
                Hold(Seconds(words[2]), () => car.Steer(amount));
                car.ResetSteer();
                break;
            case "camera":
                GameManager.instance.SwitchCamera();
                break;
            case "tap":
                if (!Tap(words[1]))
                    return "no active button " + words[1];
                break;
            case "play":
                // The optional fourth word picks the difficulty; anything but "hard", or no word,
                // means easy.
                if (!Play(int.Parse(words[1]), int.Parse(words[2]), words.Length > 3 && words[3] == "hard"))
                    return "locked: level " + words[1] + " mission " + words[2];
                break;
            default:
                return "commands: wait S, gas S, reverse S, brake S, steer N S, camera, tap NAME, play LEVEL MISSION [easy|hard]";
        }
        return Status();
    }

    static float Seconds(string word)
    {
        // Invariant culture makes "1.5" parse the same way on every locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Hold(float seconds, Action eachFrame)
    {
        // The frame count is seconds / step rounded to the nearest whole number, ties to even:
        // with a step of 0.02, 1 s gives 50 frames, while 0.01 s gives 0.5, which rounds to 0, so
        // nothing is held.
        for (int i = 0; i < Math.Round(seconds / Host.step); i++)
        {
            // The input is applied before each step so that it acts during that step, and it is
            // reapplied each time because the caller resets it only after the loop.
            eachFrame();
            Host.Run(Host.step);
        }
    }

    static bool Tap(string name)
    {
        // Unity returns only active buttons here; the first whose GameObject name matches is
        // clicked, so with duplicate names only one is pressed.
        foreach (Button button in UnityEngine.Object.FindObjectsOfType(typeof(Button)))
        {
            if (button.name == name)
            {
                button.onClick.Invoke();
                // One step lets the click's effects run before the status is read.
                Host.Run(Host.step);
                return true;
            }
        }
        return false;
    }

    // What the level menu does: only a mission that its records open can be started, with the level's car.
    static bool Play(int level, int mission, bool hard)
    {
        var levels = LevelManager.instance;
        // Difficulty is set before the lock check, so a refused play still changes it.
        levels.difficulty = hard ? LevelManager.Difficulty.hard : LevelManager.Difficulty.easy;
        var records = hard ? levels.levelRecordsHard : levels.levelRecordsEasy;
        // Starting needs a MenuManager, an unlocked level record and an interactable mission
        // record; an index outside the records throws.
        if (MenuManager.instance == null || !records[level].unlocked || !records[level].missionRecord[mission].interactable)
            return false;
        // The car index comes from Scenes.levelCar, so level 1 plays GameData.cars[1], the truck.
        GameData.instance.currentCarNumber = Scenes.levelCar[level];
        levels.StartMission(level, mission);
        Host.Run(Host.step);
        return true;
    }

    public static string Status()
    {
        string status = "scene=" + SceneManager.GetActiveScene().name;
        // Initialization is only built in the Init scene and isn't kept across loads, so loading=
        // appears only there.
        var init = (Initialization)UnityEngine.Object.FindObjectOfType(typeof(Initialization));
        if (init != null)
            status += " loading=" + init.slider.value.ToString("0.00", CultureInfo.InvariantCulture);
        var game = GameManager.instance;
        if (game != null && game.currentCar != null)
        {
            var hud = GameHud.instance;
            var position = game.currentCar.transform.position;
            // These fields appear only while there is a current car; countdown shows "-" while its
            // text is hidden.
            status += " state=" + game.state.currentState
                + " countdown=" + (hud.countDown.countDownText.gameObject.activeSelf ? hud.countDown.countDownText.text : "-")
                + " timer=" + TimerUI.FormatedTimeString(hud.timerUI.time)
                + " objective=" + hud.objectiveText.text
                + " health=" + game.currentCar.health.ToString("0.0", CultureInfo.InvariantCulture)
                + " car=" + position.x.ToString("0.0", CultureInfo.InvariantCulture) + "," + position.z.ToString("0.0", CultureInfo.InvariantCulture)
                + " banner=" + (AdNetwork.IsShowing(AdFormat.Banner) ? "on" : "off");
        }
        if (MenuManager.instance != null)
        {
            // Only active menus are listed, each followed by every Text under it in brackets.
            foreach (var menu in MenuManager.instance.menus)
            {
                if (!menu.menu.activeSelf)
                    continue;
                status += " menu=" + menu.name;
                foreach (var text in menu.menu.GetComponentsInChildren<Text>())
                    status += " [" + text.text + "]";
            }
        }
        if (RatemeHandler.instance != null && RatemeHandler.instance.panel.activeSelf)
            status += " rate=open";
        if (GameData.instance != null)
            status += " money=" + GameData.instance.money;
        return status;
    }
}
