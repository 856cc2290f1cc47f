// Jobs 1 to 3: level select, best scores on the menu, menu pause and quit.
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests
{
    /// <summary>
    /// Reads the colour of a level-select digit's text, which the band highlight changes.
    /// </summary>
    static Color Colour(string digit) => Play.Find(digit).GetComponent<TextMeshPro>().color;
    static string Sprite(string boss) => Play.Find(boss).GetComponent<SpriteRenderer>().sprite.name;

    [Fact]
    public void LevelSelectHighlightsTheBandInViewAndLoadsItsStageAFrameLater()
    {
        Play.Load("0_MainMenu");
        // Forty-five frames holding Horizontal right, then sixty idle, leave the strip on the
        // third band: its digit turns red, the others stay near white, and only the squid boss
        // animates.
        Play.Run("45 Horizontal=1", "60");
        Assert.True(Colour("chiffre3").r == 1 && Colour("chiffre3").g < 0.05f);
        Assert.All(new[] { "chiffre1", "chiffre2", "chiffre4", "chiffre5" }, digit => Assert.True(Colour(digit).g > 0.95f));
        Assert.Equal(new[] { "poulpe" }, Object.FindObjectsOfType<Animated>().Where(a => a.isAnimated).Select(a => a.name));
        string squid = Sprite("poulpe"), oldMan = Sprite("vieux");
        // A second of frames changes only the animated boss's sprite.
        Play.Run("60");
        Assert.NotEqual(squid, Sprite("poulpe"));
        Assert.Equal(oldMan, Sprite("vieux"));

        // The scene is still the menu right after Return, and becomes the squid stage one frame
        // later.
        Play.Run("Return");
        Assert.Equal("0_MainMenu", Play.Scene);
        Play.Run("1");
        Assert.Equal("3_Squid", Play.Scene);
    }

    /// <summary>
    /// Each pair of rows sits just either side of a band edge: at x 19.25 the first stage loads, at
    /// 19.2 the second. The edges fall between 19.2 and 19.25, 11.2 and 11.25, 3.2 and 3.25, and
    /// -5.25 and -5.3, and Return, Fire1 and Space each select.
    /// </summary>
    [Theory]
    [InlineData(19.25f, "Return", "1_OldMan")]
    [InlineData(19.2f, "Fire1", "2_OrangeBear")]
    [InlineData(11.25f, "Space", "2_OrangeBear")]
    [InlineData(11.2f, "Return", "3_Squid")]
    [InlineData(3.25f, "Fire1", "3_Squid")]
    [InlineData(3.2f, "Space", "4_Robot")]
    [InlineData(-5.25f, "Return", "4_Robot")]
    [InlineData(-5.3f, "Return", "5_Freddy")]
    public void EachBandLoadsItsStageFromItsEdge(float x, string key, string stage)
    {
        Play.Load("0_MainMenu");
        Play.Run("1");
        Play.Find("Strip").transform.position = new Vector3(x, 0);
        Play.Run(key, "1");
        Assert.Equal(stage, Play.Scene);
    }

    [Fact]
    public void StripStopsAtBothEnds()
    {
        Play.Load("0_MainMenu");
        // Two hundred frames right push the strip to its lower limit of -8.5, and three hundred
        // frames left take it to its upper limit of 21.9.
        Play.Run("200 Horizontal=1");
        Assert.Equal(-8.5f, Play.At("Strip").x);
        Play.Run("300 Horizontal=-1");
        Assert.Equal(21.9f, Play.At("Strip").x);
    }

    [Fact]
    public void MenuShowsEachStagesSavedBestAndANewOne()
    {
        // The saved key High3 feeds the third menu score, so Hi-ScoreN shows the best of stage N,
        // and stages with nothing saved show 0.
        Play.Load("0_MainMenu", "High3=120");
        Assert.Equal(new[] { "0", "0", "120", "0", "0" }, Enumerable.Range(1, 5).Select(i => Play.Text("Hi-Score" + i)));

        Play.Load("2_OrangeBear", "High3=120");
        // Frames run with Space held, for up to 20 s, until the first points land.
        Assert.True(Play.Until(() => Play.Text("Score") != "0", 20, "Space"));
        var best = Play.Text("Score");
        Play.Run("click MainMenu");
        Assert.Equal("0_MainMenu", Play.Scene);
        Assert.Equal(best, Play.Text("Hi-Score2"));
        Assert.Equal("120", Play.Text("Hi-Score3"));
    }

    [Fact]
    public void MenuPausesResumesAndQuits()
    {
        Play.Load("0_MainMenu");
        Play.Run("Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Play.Find("PauseMenu"));
        // A press of joystick button 7, typed as joystick7, closes the pause menu and restores
        // time after Escape opened it.
        Play.Run("joystick7");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Play.Find("PauseMenu"));

        Play.Run("joystick6", "click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Play.Find("PauseMenu"));
        Assert.Contains("QUITT", Play.Log(() => Play.Run("click Quit")));
        Assert.True(Engine.quit);
    }
}
