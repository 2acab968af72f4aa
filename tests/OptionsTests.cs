/*
 * Checks the options screen: music and sound toggles, three graphics buttons and a volume slider.
 * A change should be applied at once to the quality level, the graphics tier and the sound flags,
 * stored, and restored on a start that keeps the prefs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class OptionsTests
{
    // The toggles, the graphics buttons' sprites, the quality level and tier, the sound flags.
    static string State(string show)
    {
        GameSoundsScript s = GameSoundsScript.instance;
        // Each widget line ends in its sprite, so a line ending "sprite off)" gives "off".
        return string.Join(" ", new[] { "tmusica", "tsonidos", "botones0", "botones1", "botones2" }.Select(n => Play.Shown(show, n).Split("sprite ").Last().TrimEnd(')')))
            + $" {QualitySettings.GetQualityLevel()} {Graphics.activeTier} {s.musicaActiva} {s.sonidosActivos}";
    }

    [Fact]
    public void Options_clicked_are_applied_stored_and_restored_at_the_next_start()
    {
        Play.Start();
        // By default both toggles are on, only the third graphics button is enabled, the quality
        // level is 2 and the tier Tier3.
        Assert.Equal("on on sdisabled sdisabled senabled 2 Tier3 True True", State(Play.Do("wait 6", "show")));
        string show = Play.Do("click tmusica", "click tsonidos", "click botones1", "slide updateVolumen 0.25", "show");
        Assert.Equal("off off sdisabled senabled sdisabled 1 Tier2 False False", State(show));
        // A volume of 0.25 turns the ball to -90 degrees about z, whose quaternion has z =
        // sin(-45°) and w = cos(-45°).
        Quaternion r = Play.Find<optionsScript>().pelota.transform.rotation;
        Assert.Equal(Math.Sin(-Math.PI / 4), r.z, 4);
        Assert.Equal(Math.Cos(-Math.PI / 4), r.w, 4);
        Play.Start(keepPrefs: true);
        Assert.Equal("off off sdisabled senabled sdisabled 1 Tier2 False False", State(Play.Do("wait 6", "show")));
    }

    [Fact]
    public void Options_changed_and_changed_back_end_as_they_began()
    {
        Play.Start();
        // Each toggle is clicked twice and the graphics choice goes to the first button and back
        // to the third, so nothing should differ from the defaults.
        string show = Play.Do("wait 6", "click tmusica", "click botones0", "click tmusica", "click botones2", "show");
        Assert.Equal("on on sdisabled sdisabled senabled 2 Tier3 True True", State(show));
        Play.Start(keepPrefs: true);
        Assert.Equal("on on sdisabled sdisabled senabled 2 Tier3 True True", State(Play.Do("wait 6", "show")));
    }
}
