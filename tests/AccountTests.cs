/*
 * Checks the game's account handling end to end through Play: the sign-in chosen at launch from a
 * stored key_const, offline launches and failed sign-ins, the account screen after Google sign-in,
 * nick entry and Facebook linking, and the prompts for accounts already held elsewhere. Each test
 * begins with Play.Start, drives the game with Play.Do actions such as waits, clicks and keys, and
 * reads named lines of a "show" back with Play.Shown, where null means the line was not shown.
 * Starts with keepPrefs reuse PlayerPrefs.txt, so a second start sees what the first one stored.
 */
using System.IO;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class AccountTests
{
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void The_stored_kind_chooses_the_sign_in_at_launch(int kind)
    {
        // The prefs file is written before the start so the launch reads key_const as already
        // stored; per the asserts below, 1 expects a Facebook sign-in, 2 a Google one and 0
        // neither.
        File.WriteAllText("PlayerPrefs.txt", "key_const=" + kind + "\n");
        Play.Start(keepPrefs: true);
        string show = Play.Do("wait 6", "show");
        Assert.Equal("Menu", Play.Shown(show, "scene"));
        Assert.Equal(CustomAuthenticationType.Custom, PhotonNetwork.AuthValues.AuthType);
        // For every kind, Photon gets a 16-hex-digit username and a hex token; "username=" is 9
        // characters, which is why the id check below cuts Substring(9, 16).
        Assert.Matches("^username=[0-9A-F]{16}&token=[0-9A-F]+$", PhotonNetwork.AuthValues.AuthGetParameters);
        Assert.Equal(kind == 1, FB.IsLoggedIn);
        Assert.Equal(kind == 2, PlayGamesPlatform.Instance.IsAuthenticated());
        // Signed in with Facebook or Google, the account screen shows the account Photon was given.
        Assert.Equal(kind == 0 ? "Id" : "Id " + PhotonNetwork.AuthValues.AuthGetParameters.Substring(9, 16), Play.Shown(show, "id"));
    }

    [Fact]
    public void Offline_the_launch_toasts_then_goes_to_the_menu_and_a_sign_in_fails_without_hanging()
    {
        Play.Start();
        // "net off" comes before the launch's 6 seconds are up, and the toast already shows 0.2 s
        // later.
        Assert.Equal("No internet connection", Play.Shown(Play.Do("net off", "wait 0.2", "show"), "toast"));
        string printed = Play.Do("wait 6", "click bgoogle", "wait 1", "show");
        Assert.Equal("Menu", Play.Shown(printed, "scene"));
        // Offline, the Google click leaves Photon without auth values and prints the failure; the
        // loading line is gone, so a failed sign-in does not leave the overlay up.
        Assert.Null(PhotonNetwork.AuthValues);
        Assert.Contains("Google Failed to Authorize", printed);
        Assert.Null(Play.Shown(printed, "loading"));
        Assert.Equal("Id", Play.Shown(printed, "id"));
    }

    [Fact]
    public void Google_sign_in_nick_and_facebook_link_show_on_the_account_screen_and_the_next_start_signs_in_again()
    {
        Play.Start();
        // Read straight after the click with no wait, so the loading overlay is on screen while
        // the sign-in runs.
        Assert.Equal("sprite loading", Play.Shown(Play.Do("wait 6", "click bgoogle", "show"), "loading"));
        string show = Play.Do("wait 1", "show");
        Assert.StartsWith("Id ", Play.Shown(show, "id"));
        Assert.Equal("sprite iconoUserOn", Play.Shown(show, "iconoUser"));
        Assert.Equal(System.Environment.UserName + "@gmail.com", Play.Shown(show, "google_txt_user"));
        Assert.Equal("Link Google (not interactable, sprite desactivado)", Play.Shown(show, "blinkgoogle"));
        Assert.Equal("Link Facebook (interactable, sprite activado)", Play.Shown(show, "blinkfacebook"));
        // The nick input is shown empty while no nick is set; after the relink below it no longer
        // appears, while txtnick keeps the typed name.
        Assert.Equal("", Play.Shown(show, "inick"));
        Assert.Null(Play.Shown(show, "loading"));

        Assert.Equal("Nick Ana", Play.Shown(Play.Do("type inick Ana", "show"), "txtnick"));
        // Linking loads the account again: the display name comes back from PlayFab.
        show = Play.Do("wait 1", "click blinkfacebook", "wait 1", "show");
        Assert.Equal(System.Environment.UserName, Play.Shown(show, "facebook_txt_user"));
        Assert.Equal("Link Facebook (not interactable, sprite desactivado)", Play.Shown(show, "blinkfacebook"));
        Assert.Equal("Nick Ana", Play.Shown(show, "txtnick"));
        Assert.Null(Play.Shown(show, "inick"));

        // A new start with the prefs kept signs into Google again without any click.
        Play.Start(keepPrefs: true);
        Assert.Equal(System.Environment.UserName + "@gmail.com", Play.Shown(Play.Do("wait 6", "show"), "google_txt_user"));
    }

    [Fact]
    public void A_held_facebook_account_opens_the_prompt_escape_closes_it_and_force_link_moves_it()
    {
        Play.Start();
        // Choosing conectarDevice after the Facebook sign-in keeps the device account: no id,
        // key_const 0 and Facebook logged out.
        string show = Play.Do("wait 6", "click bfacebook", "wait 1", "click conectarDevice", "wait 1", "show");
        Assert.Equal("Id", Play.Shown(show, "id"));
        Assert.Equal(0, PlayerPrefs.GetInt("key_const", -1));
        Assert.False(FB.IsLoggedIn);

        show = Play.Do("click bgoogle", "wait 1", "click blinkfacebook", "wait 1", "show");
        Assert.NotNull(Play.Shown(show, "linkMessage"));
        Assert.Null(Play.Shown(show, "facebook_txt_user"));
        // Escape closes only the link prompt; the game does not quit while it is open.
        Assert.Null(Play.Shown(Play.Do("key escape", "wait 0.1", "show"), "linkMessage"));
        Assert.False(Engine.quit);

        show = Play.Do("click blinkfacebook", "wait 1", "click forceLinkFacebook", "wait 1", "show");
        Assert.Equal(System.Environment.UserName, Play.Shown(show, "facebook_txt_user"));
        // Force-linking keeps the Google sign-in as the stored kind, 2, while Facebook now shows
        // as linked.
        Assert.Equal(2, PlayerPrefs.GetInt("key_const", -1));
        Play.Do("click notLink", "key escape", "wait 0.1");
        // Once the prompt is dismissed with notLink, escape quits the game.
        Assert.True(Engine.quit);
    }

    [Fact]
    public void A_held_google_account_gives_its_toast()
    {
        Play.Start();
        // Facebook is already linked to the Google account made first, so trying to link that
        // Google account from the Facebook one is refused.
        string show = Play.Do("wait 6", "click bgoogle", "wait 1", "click conectarDevice", "wait 1", "click bfacebook", "wait 1", "click blinkgoogle", "wait 0.1", "show");
        Assert.Equal("Account already linked to another user.", Play.Shown(show, "toast"));
        // After the refusal the Google link button is active again.
        Assert.Equal("Link Google (interactable, sprite activado)", Play.Shown(show, "blinkgoogle"));
    }
}
