// Jobs 9 to 13: each boss's attack, once the waves are cleared and the boss is shown.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BossTests
{
    static Player Ship => Play.Get<Player>();
    static GameObject[] pickups;

    // The boss phase of a stage, with no pickups and a ship that takes no hits.
    static void ToBoss(string stage)
    {
        Play.Load(stage);
        pickups = Play.Field<GameObject[]>(Play.Get<PowerSpawner>(), "powerups");
        Play.NoPickups();
        Play.ToBoss();
        Ship.isInvincible = true;
    }

    // A paw moves straight down or across.
    static float Speed(Rigidbody2D paw) => System.Math.Abs(paw.velocity.x) + System.Math.Abs(paw.velocity.y);

    static bool Shows(string name, float seconds) => Play.Until(() => Play.Count(name) > 0, seconds);

    [Fact]
    public void OldManFiresBoltsTowardTheShipAfterSevenSeconds()
    {
        ToBoss("1_OldMan");
        Assert.False(Shows("Bolt(Clone)", 6.9f));
        Assert.True(Shows("Bolt(Clone)", 0.2f));
        Assert.All(Object.FindObjectsOfType<Projectile>(), bolt => Assert.True(bolt.direction.x < 0));
    }

    [Fact]
    public void BearBlinksAMarkThenAPawCrossesItAndSlowsInSlowMotion()
    {
        ToBoss("2_OrangeBear");
        Assert.True(Play.Until(() => Play.Count("Mark(Clone)") + Play.Count("LateralMark(Clone)") > 0, 15));
        var mark = Play.Find("Mark(Clone)") ?? Play.Find("LateralMark(Clone)");
        Assert.Contains(Play.Get<Boss>().GetComponent<SpriteRenderer>().sprite.name, new[] { "ours 2_1", "ours 2_4" });
        Assert.True(Shows("Paw(Clone)", 1));
        var paw = Play.Find("Paw(Clone)").GetComponent<Rigidbody2D>();
        Assert.Equal(15, Speed(paw), 3);

        Play.Touch(pickups[2]);
        Play.Run("2");
        Assert.Equal(0.65f, Time.timeScale);
        Assert.Equal(15 * 0.65f, Speed(paw), 3);

        // The bear dies mid-strike: once it is hidden, its mark and paw go too.
        var bear = Play.Get<Boss>();
        bear.HP = 1;
        Play.Touch(Ship.laserPrefab, bear.name);
        Play.Run("60");
        Assert.True(mark == null && paw == null);
    }

    [Fact]
    public void SquidSendsInkAndSwingsTentacles()
    {
        ToBoss("3_Squid");
        Assert.True(Shows("Ink(Clone)", 7.2f));
        Assert.True(Shows("Tentacle(Clone)", 0.1f));
        var tentacle = Play.Find("Tentacle(Clone)").transform;
        float angle = tentacle.rotation.eulerAngles.z;
        Play.Run("30");
        Assert.NotEqual(angle, tentacle.rotation.eulerAngles.z);

        // At 0 HP the swing stops, and its tentacle goes.
        Ship.HP = 0;
        Play.Run("1");
        Assert.Equal(0, Play.Count("Tentacle(Clone)"));
    }

    [Fact]
    public void RobotFiresSalvosAndEyeBeams()
    {
        ToBoss("4_Robot");
        string log = Play.Log(() => Assert.True(Shows("Eye(Clone)", 8)));
        log += Play.Log(() => Play.Until(() => false, 20));
        Assert.Matches("salve [1-4]", log);

        // At 0 HP the beams stop, and the eyes of the one under way go.
        Assert.True(Play.Until(() => Play.Count("Eye(Clone)") == 0, 6));
        Assert.True(Shows("Eye(Clone)", 5));
        Ship.HP = 0;
        Play.Run("1");
        Assert.Equal(0, Play.Count("Eye(Clone)"));
    }

    [Fact]
    public void FinalBossCallsASidewaysWaveAfterEightAndAHalfSeconds()
    {
        ToBoss("5_Freddy");
        Assert.False(Shows("Invader(Clone)", 8.4f));
        Assert.True(Shows("Invader(Clone)", 0.3f));
        Assert.All(Object.FindObjectsOfType<Invader>(), invader => Assert.Equal(270, invader.transform.rotation.eulerAngles.z));
    }

    // Once the ship is at 0 HP, the attack loop spawns nothing new.
    [Theory]
    [InlineData("1_OldMan", "Bolt(Clone)")]
    [InlineData("3_Squid", "Ink(Clone)", "Tentacle(Clone)")]
    [InlineData("4_Robot", "Bolt(Clone)", "Eye(Clone)")]
    [InlineData("5_Freddy", "Bolt(Clone)", "Invader(Clone)")]
    public void AttacksStopWhenTheShipHasNoHP(string stage, params string[] spawns)
    {
        ToBoss(stage);
        Assert.True(Play.Until(() => spawns.Any(s => Play.Count(s) > 0), 10));
        Ship.HP = 0;
        var seen = new HashSet<SpriteRenderer>(Object.FindObjectsOfType<SpriteRenderer>());
        Play.Run("1200");
        Assert.DoesNotContain(Object.FindObjectsOfType<SpriteRenderer>(), s => spawns.Contains(s.name) && !seen.Contains(s));
    }
}
