/*
 * Drives the game through its level records, rate prompt, rewarded ad and tilt check, with each
 * test starting from Game.Boot and asserting on state or on the text that Game.Do returns.
 */
using System.Collections.Generic;
using UnityEngine;
using WelbeVel;
using Xunit;

// The rules and error paths that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void Next_level_unlocks_once_every_mission_is_done_and_the_stars_suffice()
    {
        Game.Boot();
        var levels = LevelManager.instance;
        levels.CompleteMissionEasy(0, 1, 40f, 5f);
        levels.CompleteMissionEasy(0, 0, 20f, 4f);
        // Two finished missions at these values still earn no stars, so level 1 stays locked.
        Assert.Equal(0, levels.GetTotalStars(0));
        Assert.False(levels.levelRecordsEasy[1].unlocked);
        levels.CompleteMissionEasy(0, 0, 25f, 40f);
        // A slower later time does not replace the stored 20.
        Assert.Equal(20f, levels.GetMissionRecord(0, 0));
        Assert.Equal(0, levels.GetTotalStars(0));
        // This run lifts level 0 to three stars, which unlocks level 1 and its first mission on
        // easy but not on hard.
        levels.CompleteMissionEasy(0, 0, 10f, 50f);
        Assert.Equal(3, levels.GetTotalStars(0));
        Assert.True(levels.levelRecordsEasy[1].unlocked);
        Assert.True(levels.levelRecordsEasy[1].missionRecord[0].interactable);
        Assert.Equal(25L, Social.scores["board.Easy0"]);
        Assert.False(levels.levelRecordsHard[1].unlocked);
    }

    [Fact]
    public void Rate_prompt_opens_on_every_third_finish_until_it_is_turned_off()
    {
        Game.Boot();
        Game.Play();
        var opened = new List<bool>();
        for (int i = 0; i < 6; i++)
        {
            GameManager.instance.GameFinish();
            // Each finish is followed by a short wait, and the prompt's state is read from the
            // returned text.
            opened.Add(Game.Do("wait 0.1").Contains("rate=open"));
            if (i == 2)
                Game.Do("tap NoThanks");
        }
        // Only the third finish opens the prompt, and after NoThanks the sixth finish leaves it
        // closed.
        Assert.Equal(new[] { false, false, true, false, false, false }, opened);
    }

    [Fact]
    public void Ad_callbacks_fire_once_each_and_an_unavailable_ad_fails()
    {
        Game.Boot();
        var ad = AdsManager.Instance.rewardedAd;
        int completed = 0, failed = 0;
        AdNetwork.Show(AdFormat.Rewarded);
        ad.Show(() => completed++, () => failed++);
        // The first Show fails at once, counting one failure.
        Assert.Equal(1, failed);
        ad.Show(() => completed++, () => failed++);
        AdNetwork.Show(AdFormat.Rewarded);
        AdNetwork.Show(AdFormat.Rewarded);
        // The second Show is completed by the next network show, and the one after adds nothing.
        Assert.Equal((1, 1), (completed, failed));
    }

    [Fact]
    public void A_bus_tilted_for_a_moment_plays_on_and_one_that_stays_tilted_is_off_road()
    {
        Game.Boot();
        Game.Play();
        var bus = Game.Car.transform;
        // Two half-second tilts a second apart: the check, once a second, sees one of them.
        for (int i = 0; i < 2; i++)
        {
            bus.eulerAngles = new Vector3(0, 0, 40f);
            Game.Do("wait 0.5");
            bus.eulerAngles = Vector3.zero;
            Game.Do("wait 1");
        }
        Assert.Contains("state=GameInProgress", Game.Do("wait 1.5"));
        // A tilt held through the following checks fails the mission as off road.
        bus.eulerAngles = new Vector3(-40f, 0, 0);
        Assert.Contains("menu=MissionFailed [Off Road!]", Game.Do("wait 2.5"));
    }
}
