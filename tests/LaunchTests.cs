/*
 * Steps the game frame by frame from scene 0 under a given LANG and records each distinct loading
 * text StartupManager shows, expecting an empty text, then the user text, then the resources text
 * in that locale's language, and the Menu after 120 frames.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Theory]
    [InlineData("C.UTF-8", "Loading user", "Loading resources")]
    [InlineData("es_ES.UTF-8", "Cargando usuario", "Cargando recursos")]
    public void From_scene_0_the_game_reaches_the_menu_with_the_loading_texts_in_the_machines_language(string lang, string user, string resources)
    {
        Play.Start(lang: lang);
        List<string> seen = new List<string>();
        for (int frame = 0; frame < 120; frame++)
        {
            StartupManager startup = Play.Find<StartupManager>();
            if (startup != null && !seen.Contains(startup.loadingtext.text))
                seen.Add(startup.loadingtext.text);
            Engine.Frame();
        }
        Assert.Equal(new[] { "", user, resources }, seen);
        Assert.Equal("Menu", Play.Shown(Play.Do("show"), "scene"));
    }
}
