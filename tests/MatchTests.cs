/*
 * Checks the question bank and the matches built on it: online matches against a second player
 * added through PhotonCloud, and matches against the computer that start when no rival comes.
 * Online tests enter a room with StartOnlineMatch, answer through Play.Answer and feign the
 * rival's state with PhotonCloud.Send; the end screen is then awaited with EndScreen and checked
 * with AssertEndScreen. In this file's sends, the first three values after the view are time,
 * points and misses, and the fourth is the count answered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// The room stores each difficulty's drawn indexes as a comma-separated string, so "4,17,9"
    /// gives [4, 17, 9].
    /// </summary>
    static List<int> Indexes(Room room, int dificultad)
    {
        return ((string)room.CustomProperties["indpreguntas" + dificultad]).Split(',').Select(int.Parse).ToList();
    }

    /// <summary>From the menu into a room, then the stand-in's second player joins: the rival's SPlayer.</summary>
    static SPlayer StartOnlineMatch()
    {
        Play.Start();
        Play.Do("wait 6", "click jugar", "wait 1");
        // The added player joins the room the menu's play button entered; a second of game time
        // lets its SPlayer appear, and Single fails unless there is exactly one non-local SPlayer.
        PhotonPlayer other = PhotonCloud.AddPlayer();
        Play.Do("wait 1");
        SPlayer rival = UnityEngine.Object.FindObjectsOfType<SPlayer>().Single(p => !p.isMine());
        Assert.Equal(other.ID, rival.getPlayerId());
        return rival;
    }

    static void AssertEndScreen(string show, string result)
    {
        Assert.Equal(result, Play.Shown(show, "txtfinal"));
        Assert.NotNull(Play.Shown(show, result == "You win!" ? "win" : "lose"));
        Assert.Null(Play.Shown(show, result == "You win!" ? "lose" : "win"));
        foreach (string side in new[] { "your", "rival" })
            Assert.Equal(int.Parse(Play.Shown(show, side + "points")) + int.Parse(Play.Shown(show, side + "bonus")), int.Parse(Play.Shown(show, side + "total")));
    }

    /// <summary>Waits for the end screen's totals; the show then.</summary>
    static string EndScreen()
    {
        // Until runs frames for at most 60 s of game time; the assert fails if the totals never
        // appear.
        Assert.True(Play.Until(() => Play.Shown(Play.Do("show"), "yourtotal") != null));
        return Play.Do("show");
    }

    [Fact]
    public void The_question_bank_draws_distinct_indexes_of_one_difficulty_and_lists_difficulty_1_first()
    {
        Play.Start();
        Play.Do("wait 1");
        SPreguntas bank = LocalizationManager.instance.GetPreguntas();
        // Nine indexes of difficulty 4 are asked for, yet four distinct ones are expected, against
        // three for each of the others.
        List<int>[] drawn = { bank.getRandomIndex1(3), bank.getRandomIndex2(3), bank.getRandomIndex3(3), bank.getRandomIndex4(9) };
        for (int d = 0; d < 4; d++)
        {
            Assert.Equal(d < 3 ? 3 : 4, drawn[d].Distinct().Count());
            Assert.All(drawn[d], i => Assert.Equal(d + 1, bank.preguntas[i].dificultad));
        }
        List<Pregunta> questions = bank.getQuestions(drawn[0], drawn[1], drawn[2], drawn[3]);
        // getQuestions keeps the lists' order: every difficulty-1 question first, then 2, 3 and 4.
        Assert.Equal(drawn.SelectMany(l => l).Select(i => bank.preguntas[i]), questions);
    }

    [Fact]
    public void An_online_match_shows_the_rooms_questions_reads_the_rival_and_ends_on_the_end_screen()
    {
        SPlayer rival = StartOnlineMatch();
        Room room = PhotonNetwork.room;
        // The room is for two players, with a player TTL of 30000 and an empty-room TTL of 1000.
        Assert.Equal(new[] { 2, 30000, 1000 }, new[] { room.MaxPlayers, room.PlayerTtl, room.EmptyRoomTtl });
        List<Pregunta> order = LocalizationManager.instance.GetPreguntas().getQuestions(Indexes(room, 1), Indexes(room, 2), Indexes(room, 3), Indexes(room, 4));
        Assert.Equal(order[0].pregunta, Play.Shown(Play.Do("show"), "TextoPregunta"));

        Play.Answer(true);
        SPlayer local = UnityEngine.Object.FindObjectsOfType<SPlayer>().Single(p => p.isMine());
        Play.Do("wait 0.1");
        // After one right answer the local player sends its time, 20 points, no misses and one
        // answered.
        Assert.Equal(new object[] { local.getTime(), 20, 0, 1, true, false }, PhotonCloud.Sent(local.photonView));
        // The rival misses three times: it has ended with fewer points.
        PhotonCloud.Send(rival.photonView, 12f, 0, 3, 3, true, false);
        string show = EndScreen();
        AssertEndScreen(show, "You win!");
        // The rival's 0 points still come with a bonus of 120; the local player wins on the
        // totals.
        Assert.Equal(new[] { "20", "0", "120" }, new[] { Play.Shown(show, "yourpoints"), Play.Shown(show, "rivalpoints"), Play.Shown(show, "rivalbonus") });
    }

    [Theory]
    [InlineData(20, 0f, "You lose!")]
    [InlineData(0, 0f, "You win!")]
    [InlineData(0, 5f, "You lose!")]
    public void When_both_have_ended_points_then_time_decide_and_a_tie_goes_to_the_local_player(int rivalPoints, float rivalMoreTime, string result)
    {
        SPlayer rival = StartOnlineMatch();
        SPlayer local = UnityEngine.Object.FindObjectsOfType<SPlayer>().Single(p => p.isMine());
        // The local player misses each question while the rival answers with no points and no
        // misses, so after three misses the local player has ended.
        for (int answered = 1; answered <= 3; answered++)
        {
            Play.Answer(false);
            PhotonCloud.Send(rival.photonView, 30f, 0, 0, answered, true, false);
        }
        Play.Do("wait 0.5");
        Assert.True(local.isEnded());
        // Once both have ended: with 20 points the rival wins; level on points and time the local
        // player wins; level on points with 5 s more the rival wins.
        PhotonCloud.Send(rival.photonView, local.getTime() + rivalMoreTime, rivalPoints, 3, 3, true, false);
        AssertEndScreen(EndScreen(), result);
    }

    [Fact]
    public void Behind_on_points_against_a_rival_out_of_time_the_local_player_plays_on()
    {
        SPlayer rival = StartOnlineMatch();
        Play.Answer(false);
        // The rival is out of time but 20 points ahead after the local player's one miss, yet
        // another question is still asked.
        PhotonCloud.Send(rival.photonView, 0f, 20, 0, 1, true, false);
        Assert.True(Play.Asked());
    }

    [Fact]
    public void Escape_twice_leaves_the_online_match_for_the_menu()
    {
        StartOnlineMatch();
        // The first escape alone does not leave; the second does, prints the room exit and
        // disconnects.
        string printed = Play.Do("key escape", "wait 0.2", "key escape", "wait 3", "show");
        Assert.Contains("Manual Room Exit", printed);
        Assert.Equal("Menu", Play.Shown(printed, "scene"));
        Assert.False(PhotonNetwork.connected);
    }

    [Fact]
    public void With_the_internet_off_the_match_shows_sininternet_and_back_on_it_rejoins_and_goes_on()
    {
        StartOnlineMatch();
        int id = PhotonNetwork.player.ID;
        Assert.NotNull(Play.Shown(Play.Do("net off", "wait 1", "show"), "sininternet"));
        Assert.False(PhotonNetwork.connected);
        Assert.Null(Play.Shown(Play.Do("net on", "wait 1", "show"), "sininternet"));
        Assert.True(PhotonNetwork.inRoom);
        // The rejoin keeps the same player ID in the same room, and the match goes on to score.
        Assert.Equal(id, PhotonNetwork.player.ID);
        Play.Answer(true);
        Assert.Equal("20", Play.Shown(Play.Do("show"), "Puntos"));
    }

    [Fact]
    public void Dropped_while_waiting_for_a_rival_the_game_returns_to_the_menu()
    {
        Play.Start();
        Play.Do("wait 6", "click jugar", "wait 1");
        Assert.True(PhotonNetwork.inRoom);
        // A dropped connection while alone in the room leads back to the Menu within 3 s.
        Assert.Equal("Menu", Play.Shown(Play.Do("net off", "wait 3", "show"), "scene"));
    }

    [Fact]
    public void Alone_for_10_s_the_game_plays_the_computer_to_the_end_screen_and_goMenu_returns()
    {
        Play.Start();
        // Still "Game" after 9 s in the room, but "GameIA" by 12 s.
        Assert.Equal("Game", Play.Shown(Play.Do("wait 6", "click jugar", "wait 9", "show"), "scene"));
        Assert.Equal("GameIA", Play.Shown(Play.Do("wait 3", "show"), "scene"));
        while (Play.Asked())
            Play.Answer(true);
        string show = EndScreen();
        // The expected result is read from the screen, so only its consistency is checked, not who
        // won.
        AssertEndScreen(show, Play.Shown(show, "txtfinal"));
        Assert.Equal("Menu", Play.Shown(Play.Do("click goMenu", "wait 3", "show"), "scene"));
        // Going back to the menu leaves no GameManagerIA behind.
        Assert.Null(Play.Find<GameManagerIA>());
    }

    [Fact]
    public void Three_misses_lose_the_match_against_the_computer()
    {
        Play.Start();
        Play.Do("wait 6", "click jugar", "wait 12");
        for (int i = 0; i < 3; i++)
            Play.Answer(false);
        AssertEndScreen(EndScreen(), "You lose!");
    }

    [Fact]
    public void Out_of_time_against_a_computer_one_answer_ahead_and_level_on_points_the_match_still_ends()
    {
        Play.Start();
        Play.Do("wait 6", "click jugar", "wait 12");
        // The computer always misses; the local player answers nothing.
        typeof(GameManagerIA).GetField("porcentajeAcierto", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Play.Find<GameManagerIA>(), -1f);
        // Nothing is scored on either side, yet the match still ends, and as a loss for the local
        // player.
        AssertEndScreen(EndScreen(), "You lose!");
    }

    [Theory]
    [InlineData(25, "10")]
    [InlineData(15, "13")]
    [InlineData(10, "16")]
    [InlineData(4, "20")]
    public void The_reward_grows_as_fewer_questions_are_left(int eachDifficulty, string reward)
    {
        Play.Start();
        Play.Do("wait 6");
        // The bank is replaced by 4 × eachDifficulty questions whose difficulties cycle 1 to 4, so
        // each difficulty gets eachDifficulty of them; respuesta1 is the right one, as Play.Answer
        // takes it.
        LocalizationManager.instance.GetPreguntas().preguntas = Enumerable.Range(0, 4 * eachDifficulty)
            .Select(i => new Pregunta { dificultad = i % 4 + 1, pregunta = "q" + i, respuesta1 = "a", respuesta2 = "b", respuesta3 = "c", respuesta4 = "d" }).ToArray();
        Play.Do("click jugar", "wait 12");
        Play.Answer(true);
        // The score after one right answer is the reward: 10 with 25 per difficulty, rising to 20
        // with 4.
        Assert.Equal(reward, Play.Shown(Play.Do("show"), "Puntos"));
    }
}
