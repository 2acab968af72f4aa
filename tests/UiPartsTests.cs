/*
 * Checks small UI parts by counting frames: the toast's time on screen, the menu's no-internet and
 * connecting boxes, and the loading overlay's turning point and growing dots. Elapsed time follows
 * from frames of 0.05 s each, as the loading test's own comment states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UiPartsTests
{
    [Fact]
    public void A_toast_shows_its_text_about_a_second_then_hides()
    {
        Play.Start();
        Play.Do("wait 6", "net off", "click bfacebook");
        int frames = 0;
        for (int i = 0; i < 60; i++, Engine.Frame())
        {
            ToastScript toast = Play.Find<ToastScript>();
            if (toast != null && toast.text.text == "Facebook Auth Failed")
                frames++;
        }
        // 19 to 21 frames of 0.05 s is about a second.
        Assert.InRange(frames, 19, 21);
        // The graphics option (High by default) stays.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void The_menu_labels_play_and_shows_the_internet_box_for_2_s_or_the_connecting_box()
    {
        Play.Start();
        string show = Play.Do("wait 6", "net off", "click jugar", "wait 0.5", "show");
        Assert.Equal("Play (interactable)", Play.Shown(show, "jugar"));
        Assert.Equal("No internet connection", Play.Shown(show, "box"));
        // The box is still up at 1.9 s and gone by 2.1 s.
        Assert.Equal("No internet connection", Play.Shown(Play.Do("wait 1.4", "show"), "box"));
        Assert.Null(Play.Shown(Play.Do("wait 0.2", "show"), "box"));
        Assert.Equal("Connecting", Play.Shown(Play.Do("net on", "click jugar", "wait 0.05", "show"), "box"));
    }

    /// <summary>
    /// For a turn about z the quaternion is (0, 0, sin(θ/2), cos(θ/2)), so 2·atan2(z, w) gives θ in
    /// degrees.
    /// </summary>
    static double Angle(Quaternion q) => 2 * Math.Atan2(q.z, q.w) * 180 / Math.PI;

    [Fact]
    public void The_loading_overlay_turns_its_point_200_degrees_a_second_and_adds_a_dot_every_half_second()
    {
        Play.Start();
        Play.Do("wait 6", "click jugar", "wait 0.1");
        Transform point = Play.Find<SLoadingPoint>().transform;
        Quaternion before = point.rotation;
        List<string> texts = new List<string>();
        List<int> frames = new List<int>();
        for (int i = 0; i < 50; i++, Engine.Frame())
        {
            string text = Play.Find<looking_game>().looking.text;
            if (texts.Count == 0 || texts[^1] != text)
            {
                texts.Add(text);
                frames.Add(0);
            }
            frames[^1]++;
        }
        // 50 frames of 0.05 s: 500 degrees, one turn and 140.
        Assert.Equal(140, (Angle(point.rotation) - Angle(before) + 720) % 360, 2);
        string s = "Looking for a game";
        Assert.Equal(new[] { s, s + ".", s + "..", s + "...", s, s + "." }, texts.GetRange(texts.Count - 6, 6));
        // The first and last runs of a text may be cut by the window, so only the middle runs are
        // checked: 10 or 11 frames, half a second.
        Assert.All(frames.GetRange(1, frames.Count - 2), n => Assert.InRange(n, 10, 11));
    }
}
