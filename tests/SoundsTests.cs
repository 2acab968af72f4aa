/*
 * Checks the sounds printed as "sound: name" during a match against the computer: which play,
 * which each option silences, and the order of the music tracks. Match enters that match after an
 * optional option click, answers once right and three times wrong, and returns all that was
 * printed since the start.
 */
using System.Linq;
using Xunit;

public class SoundsTests
{
    static readonly string[] All = { "boton", "music", "aplause", "boo" };

    // From the Menu (after the option) to a match against the computer: a right answer, three wrong, its end.
    static string Match(string option)
    {
        Play.Start();
        Play.Do("wait 6", option, "click jugar", "wait 11");
        Play.Answer(true);
        for (int i = 0; i < 3; i++)
            Play.Answer(false);
        // Three misses end the match, so no further question is asked.
        Assert.False(Play.Asked());
        return Play.Printed;
    }

    [Fact]
    public void A_match_plays_music_and_its_sounds_and_its_end_stops_the_music()
    {
        string log = Match("wait 0");
        Assert.All(All, s => Assert.Contains("sound: " + s, log));
        Assert.Contains("sound stopped: music", log);
        // Once the end has stopped the music, no track starts again in the next 30 s.
        Assert.DoesNotContain("sound: music", Play.Do("wait 30"));
    }

    [Theory]
    [InlineData("tmusica", "music")]
    [InlineData("tsonidos", "boton", "aplause", "boo")]
    public void An_option_turned_off_silences_its_sounds(string option, params string[] silenced)
    {
        string log = Match("click " + option);
        // Each sound must show in the log exactly when the option did not silence it.
        Assert.All(All, s => Assert.Equal(!silenced.Contains(s), log.Contains("sound: " + s)));
    }

    [Fact]
    public void The_music_plays_every_track_in_shuffled_order()
    {
        Play.Start();
        Play.Do("wait 6", "click jugar", "wait 11");
        while (Play.Asked())
            Play.Answer(true);
        string[] tracks = Play.Printed.Split('\n').Where(l => l.StartsWith("sound: music")).ToArray();
        // The first two come from one order; the next order may start with any track.
        Assert.NotEqual(tracks[0], tracks[1]);
        // Playing right answers to the end has to reach all three tracks.
        Assert.Equal(3, tracks.Distinct().Count());
    }

    [Fact]
    public void A_single_track_plays_again_when_it_ends()
    {
        Play.Start();
        Play.Do("wait 6");
        // Only the first track is left, so over 40 s it must be heard twice.
        GameSoundsScript.instance.music.RemoveRange(1, 2);
        Assert.Equal(2, Play.Do("click jugar", "wait 40").Split('\n').Count(l => l == "sound: music0"));
    }
}
