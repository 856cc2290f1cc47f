// Jobs 4 to 8 and 14: stage flow, the ship, pickups, the invaders, boss damage, the HUD and the
// pause menu. The first invader missile can reach the ship after about 2.4 s, so the tests that
// count hearts stay under that.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class StageTests
{
    static Player Ship => Play.Get<Player>();
    static Projectile Missile => Play.Get<Invaders>().missilePrefab;
    static GameObject Pickup(int i) => Play.Field<GameObject[]>(Play.Get<PowerSpawner>(), "powerups")[i];
    static float Alpha(string name) => Play.Find(name).GetComponent<SpriteRenderer>().color.a;
    static int Score => int.Parse(Play.Text("Score"));

    [Fact]
    public void WavesThenScrollThenBossThenWinSavesTheBestAndReturnsToTheMenu()
    {
        Play.Load("1_OldMan");
        Play.NoPickups();
        Play.Run("1");
        // On the first frame the stage holds eight invaders and counts one round of waves; the
        // count drops to 0 once the boss is shown.
        Assert.Equal(8, Play.Count("Invader(Clone)"));
        Assert.Equal(1, Play.Get<MyLevel>().invadersRounds);
        var boss = Play.ToBoss();
        Assert.Equal(0, Play.Get<MyLevel>().invadersRounds);
        // The turn after the scroll is scripted: no shot until the ship is in its place.
        Assert.True(Play.Until(() => Play.Get<MyLevel>().alreadyTranslated, 4));
        // A shot pressed during the scripted turn makes no laser. The turn ends with the ship
        // turned past 270 degrees, near x -7.5, and the camera near y 7.075.
        Play.Run("Space");
        Assert.Equal(0, Play.Count("Laser(Clone)"));
        Assert.True(Play.Until(() => Ship.transform.rotation.eulerAngles.z > 270 && Math.Abs(Ship.transform.position.x + 7.5f) <= 0.05f, 8));
        Assert.Equal(7.075f, Camera.main.transform.position.y, 1);
        // The boss health bar is fully opaque once the fight can start.
        Assert.True(Play.Until(() => Play.Find("Health").GetComponent<Image>().color.a == 1, 5));

        boss.HP = 1;
        // The ship is steered down with Vertical until it is level with the boss, then fires until
        // the boss's last HP goes.
        Assert.True(Play.Until(() => Math.Abs(Ship.transform.position.y - boss.transform.position.y) < 0.5f, 3, "Vertical=-1"));
        Assert.True(Play.Until(() => boss.isDead, 3, "Space"));
        var chrono = Play.Text("Chrono");
        // The chrono stays frozen after the win, and the saved file holds only this stage's best,
        // since Load wrote it empty.
        Assert.True(Play.Until(() => Alpha("Sucess") > 0.95f, 3));
        Assert.Equal(chrono, Play.Text("Chrono"));
        Assert.Equal("High1=" + Play.Text("Score"), File.ReadAllText("PlayerPrefs.txt").Trim());
        var best = Play.Text("Score");
        Assert.True(Play.Until(() => Play.Scene == "0_MainMenu", 5));
        Assert.Equal(best, Play.Text("Hi-Score1"));
    }

    [Fact]
    public void FallingBossDropsToItsPlace()
    {
        Play.Load("2_OrangeBear");
        var boss = Play.ToBoss();
        // The falling boss is shown at y 25, drops to 10 within 7 s, and is still there a second
        // later.
        Assert.Equal(25, boss.transform.position.y, 0);
        Assert.True(Play.Until(() => boss.transform.position.y <= 10, 7));
        Play.Run("60");
        Assert.Equal(10, boss.transform.position.y, 0);
    }

    [Fact]
    public void ShipMovesInTheFieldShootsOneVolleyAndLosesAHeart()
    {
        Play.Load("2_OrangeBear");
        // Two seconds of holding right leave the ship near x 9, at the edge of its field.
        Play.Run("120 Horizontal=1");
        Assert.InRange(Ship.transform.position.x, 8.8f, 9.2f);
        // Two presses give one laser: a new volley waits until the last one has gone, which takes
        // under a second.
        Play.Run("Space", "Space");
        Assert.Equal(1, Play.Count("Laser(Clone)"));
        Assert.True(Play.Until(() => Play.Count("Laser(Clone)") == 0, 1));
        Play.Run("Space");
        Assert.Equal(1, Play.Count("Laser(Clone)"));

        Play.Touch(Missile);
        Play.Run("1");
        // One missile takes a heart; half a second later the third heart icon has scale 0 and the
        // second keeps 1.5.
        Assert.Equal(2, Ship.HP);
        Play.Run("30");
        Assert.Equal(0, Play.Find("HP3").transform.localScale.x);
        Assert.Equal(1.5f, Play.Find("HP2").transform.localScale.x);
    }

    [Fact]
    public void InvulnerabilityThenShieldTakeTheHits()
    {
        Play.Load("2_OrangeBear");
        Play.Run("1");
        Play.Touch(Missile);
        Play.Run("1");
        // The second missile lands within the invulnerability after the first hit, so HP stays 2.
        // After 48 more frames, pickup 0 gives a shield that takes the next hit and goes; after
        // another 48 frames a missile takes a heart.
        Play.Touch(Missile);
        Play.Run("1");
        Assert.Equal(2, Ship.HP);

        Play.Run("48");
        Play.Touch(Pickup(0));
        Play.Run("1");
        Assert.NotNull(Play.Find("shield"));
        Play.Touch(Missile);
        Play.Run("1");
        Assert.Equal(2, Ship.HP);
        Assert.Null(Play.Find("shield"));
        Play.Run("48");
        Play.Touch(Missile);
        Play.Run("1");
        Assert.Equal(1, Ship.HP);
    }

    [Fact]
    public void AtNoHeartsGameOverShowsAndTheStageRestarts()
    {
        Play.Load("2_OrangeBear");
        Play.Run("1");
        for (int hit = 0; hit < 3; hit++)
        {
            Play.Touch(Missile);
            // Each hit lands 49 frames after the last, past the invulnerability, so three hits
            // empty the hearts.
            Play.Run("49");
        }
        Assert.True(Ship.isDead);
        Assert.Equal(1, Alpha("GameOver"));
        Assert.False(Ship.canMove);
        // The stage restarts within 5 s with full hearts, and the Game Over art is hidden again a
        // frame later.
        Assert.True(Play.Until(() => Ship.HP == 3, 5));
        Play.Run("1");
        Assert.Equal("2_OrangeBear", Play.Scene);
        Assert.Equal(0, Alpha("GameOver"));
    }

    [Fact]
    public void InkInvertsTheControlsForTwoSecondsUnlessTheShieldTakesIt()
    {
        Play.Load("3_Squid");
        Play.Run("1");
        var ink = Play.Get<MyLevel>().bossPrefab.GetComponent<SquidAttack>().ink_prefab;
        Play.Touch(ink);
        Play.Run("1");
        float x = Ship.transform.position.x;
        // Ink inverts the controls: holding right moves the ship more than 3 units left in half a
        // second, and two seconds later right moves it right again.
        Play.Run("30 Horizontal=1");
        Assert.True(Ship.transform.position.x < x - 3);
        Play.Run("120");
        x = Ship.transform.position.x;
        Play.Run("30 Horizontal=1");
        Assert.True(Ship.transform.position.x > x + 3);

        Play.Touch(Pickup(0));
        Play.Run("1");
        // With a shield on, the ink takes the shield instead, and the inversion timer stays at 0
        // or below.
        Play.Touch(ink);
        Play.Run("1");
        Assert.Null(Play.Find("shield"));
        Assert.True(Ship.inverse_time <= 0);
    }

    [Fact]
    public void PickupsFallFromAboveOrDriftFromTheRightAndGoPastTheView()
    {
        Play.Load("2_OrangeBear");
        GameObject pickup = null;
        Assert.True(Play.Until(() => (pickup = Object.FindObjectsOfType<Rigidbody2D>().FirstOrDefault()?.gameObject) != null, 9));
        // On stage 2 a pickup falls from y 6 at 5 units a second. In stage 1's boss phase one
        // drifts in leftward from x 10, and the filter on velocity.x skips any that fall.
        Assert.Equal(6, pickup.transform.position.y);
        Assert.Equal(new Vector2(0, -5), pickup.GetComponent<Rigidbody2D>().velocity);
        Assert.True(Play.Until(() => pickup == null, 3));

        Play.Load("1_OldMan");
        Play.ToBoss();
        Assert.True(Play.Until(() => (pickup = Object.FindObjectsOfType<Rigidbody2D>().FirstOrDefault(b => b.velocity.x != 0)?.gameObject) != null, 18));
        Assert.Equal(10, pickup.transform.position.x);
        Assert.Equal(new Vector2(-5, 0), pickup.GetComponent<Rigidbody2D>().velocity);
        Assert.True(Play.Until(() => pickup == null, 5));
    }

    [Fact]
    public void PickupsGiveTripleShotForFiveSecondsAndSlowMotion()
    {
        Play.Load("2_OrangeBear");
        Play.Run("1");
        Play.Touch(Pickup(1));
        Play.Run("1", "Space");
        // Pickup 1 gives three lasers a shot, and pickup 2 slows time to 0.65 for under 5 s. Two
        // more seconds end the triple shot, and clearing every projectile lets the next shot be
        // counted alone.
        Assert.Equal(3, Play.Count("Laser(Clone)"));
        Play.Touch(Pickup(2));
        Play.Run("1");
        Assert.Equal(0.65f, Time.timeScale);
        Assert.True(Play.Until(() => Time.timeScale == 1, 5));
        Play.Run("120");
        foreach (var body in Object.FindObjectsOfType<Projectile>())
            Object.Destroy(body.gameObject);
        Play.Run("1", "Space");
        Assert.Equal(1, Play.Count("Laser(Clone)"));
    }

    [Fact]
    public void ShotInvaderScoresWithTheTimeBonusAndKillInvaderScoresNothing()
    {
        Play.Load("2_OrangeBear");
        Play.Run("1");
        var invaders = Object.FindObjectsOfType<Invader>();
        Play.Touch(Ship.laserPrefab, invaders[0].name);
        Play.Run("1");
        // One shot invader brings the score to 120 at chrono 0. An invader sent to KillInvader
        // adds no score but still counts as killed.
        Assert.Equal(10 + 20 + 30 + 60, Score);
        invaders[1].transform.position = Play.At("KillInvader");
        Play.Run("10");
        Assert.True(invaders[1] == null);
        Assert.Equal(120, Score);
        Assert.Equal(2, Play.Get<Invaders>().amountKilled);
    }

    [Theory]
    [InlineData(0f, 10, 30)]
    [InlineData(50f, 10, 20)]
    public void ScoreAddsATimeBonusThatShrinksWithTheChrono(float time, int points, int score)
    {
        Play.Load("2_OrangeBear");
        Play.SetField(Play.Get<UIManager>(), "time", time);
        Play.Get<UIManager>().AddScore(points);
        Assert.Equal(score, Score);
    }

    [Fact]
    public void InvadersMarchTurnAtTheEdgeStepDownAndSpeedUp()
    {
        Play.Load("2_OrangeBear");
        Play.Run("1");
        var invaders = Play.Get<Invaders>();
        float y = invaders.transform.position.y;
        var missiles = new HashSet<GameObject>();
        Assert.True(Play.Until(() =>
        {
            missiles.UnionWith(Object.FindObjectsOfType<Projectile>().Select(p => p.gameObject));
            return invaders._direction == Vector3.left;
        }, 5));
        // When the block turns at the right edge, with the rightmost invader at x 8.3 or more, it
        // steps down one unit.
        Assert.Equal(y - 1, invaders.transform.position.y);
        Assert.True(Object.FindObjectsOfType<Invader>().Max(i => i.transform.position.x) >= 8.3f);
        // One missile a tick at most: a tick a second.
        Assert.True(missiles.Count <= (int)Play.Field<float>(Play.Get<UIManager>(), "time"));

        float x = invaders.transform.position.x;
        Play.Run("1");
        float slow = x - invaders.transform.position.x;
        foreach (var invader in Object.FindObjectsOfType<Invader>().Take(4))
            invader.transform.position = Play.At("KillInvader");
        Play.Run("10");
        x = invaders.transform.position.x;
        Play.Run("1");
        // With four of the eight invaders gone, a frame's step is 2.5 times the full block's.
        Assert.Equal(slow * 2.5f, x - invaders.transform.position.x, 3);
    }

    [Fact]
    public void LaserHitsTakeBossHPAndScoreAndTheBarFollows()
    {
        Play.Load("3_Squid");
        var boss = Play.ToBoss();
        Play.Run("1");
        int score = Score;
        Play.Touch(Ship.laserPrefab, boss.name);
        Play.Run("1");
        Assert.Equal(29, boss.HP);
        // Mirrors the game's time bonus with integer division: with the chrono at 2 s, 50 points
        // give 1000*5000/52000 = 96.
        int bonus(int points) => 1000 * (100 * points) / ((int)Play.Field<float>(Play.Get<UIManager>(), "time") * 1000 + 50000);
        Assert.Equal(score + 50 + bonus(50), Score);
        Play.Run("30");
        // A hit takes one of 30 HP; after half a second the bar's fill shows 29/30.
        Assert.Equal(29f / 30, Play.Find("Health").GetComponent<Image>().fillAmount, 2);

        boss.HP = 1;
        score = Score;
        Play.Touch(Ship.laserPrefab, boss.name);
        Play.Run("1");
        Assert.True(boss.isDead);
        // The killing hit pays 50 for the hit and 500 for the kill, each with its own bonus.
        Assert.Equal(score + 550 + bonus(50) + bonus(500), Score);

        // A dead boss takes no more hits.
        score = Score;
        Play.Touch(Ship.laserPrefab, boss.name);
        Play.Run("1");
        Assert.Equal(score, Score);
    }

    /// <summary>
    /// Tenths are cut, not rounded, and a comma stands before them. Minutes appear from 60 s and
    /// never wrap into hours, and the text is right-aligned to the given width: 75.32 gives 1:15,3
    /// after five spaces.
    /// </summary>
    [Theory]
    [InlineData(5.02f, "5,0", 13)]
    [InlineData(15.52f, "15,5", 12)]
    [InlineData(75.32f, "1:15,3", 11)]
    [InlineData(630.12f, "10:30,1", 9)]
    [InlineData(6000.42f, "100:00,4", 8)]
    public void ChronoShowsSecondsThenMinutes(float time, string text, int width)
    {
        Play.Load("4_Robot");
        Play.SetField(Play.Get<UIManager>(), "time", time);
        Play.Run("1");
        Assert.Equal(text.PadLeft(width), Play.Text("Chrono"));
    }

    [Fact]
    public void BestScoreIsKeptPerStage()
    {
        // Stage 4's saved 100000 outlasts a score of 30, while stage 2's saved 5 is replaced by
        // 30. The file keeps its keys in their first order.
        Play.Load("4_Robot", "High4=100000 High2=5");
        Play.Get<UIManager>().AddScore(10);
        Assert.Equal("100000", Play.Text("Hi-Score"));
        Play.Load("2_OrangeBear", File.ReadAllText("PlayerPrefs.txt"));
        Play.Get<UIManager>().AddScore(10);
        Assert.Equal("30", Play.Text("Hi-Score"));
        Assert.Equal(new[] { "High4=100000", "High2=30" }, File.ReadAllLines("PlayerPrefs.txt"));
    }

    [Fact]
    public void HudChronoRunsAndThePauseMenuResumesRestartsLeavesAndQuits()
    {
        Play.Load("4_Robot");
        // Ninety-three frames are 1.55 s, shown as 1,5, and the chrono holds that value while
        // paused.
        Play.Run("93");
        Assert.Equal("1,5", Play.Text("Chrono").Trim());
        Play.Run("Escape", "Escape", "30");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Play.Find("PauseMenu"));
        Assert.Equal("1,5", Play.Text("Chrono").Trim());
        Play.Run("click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Play.Find("PauseMenu"));

        Play.Run("Escape", "click Restart");
        Assert.Equal(1, Time.timeScale);
        // Restart resets time and clears the chrono text.
        Assert.Equal("", Play.Text("Chrono"));
        Play.Run("Escape", "click MainMenu");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("0_MainMenu", Play.Scene);

        Play.Load("4_Robot");
        Play.Run("Escape", "click Quit");
        Assert.True(Engine.quit);
    }
}
