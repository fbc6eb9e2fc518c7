using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using KiiCorp.Cloud.Storage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene and the engine's clock are one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads the example's scene afresh, in a data folder of its own, and drives it with the example's events.</summary>
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own empty temporary folder,
    /// and saved logins or scores from one test are not seen by another.
    /// </summary>
    protected readonly string data = Directory.CreateTempSubdirectory("ladder").FullName;
    protected LadderScene scene;

    protected SceneTest()
    {
        // The stub's persistentDataPath reads this variable on every access, so setting it before
        // the scene is built sends all of the scene's files and the Kii stub's users and buckets
        // into data.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
        // Random is static and shared by every test, so it is seeded before each scene; otherwise
        // the deal, the background and the obstacles would depend on which tests ran first.
        UnityEngine.Random.InitState(1);
        scene = new LadderScene();
    }

    public void Dispose() { Directory.Delete(data, true); }

    /// <summary>
    /// ToList walks everything scene.Run returns, so any events it yields lazily have all been
    /// played before the assertions run.
    /// </summary>
    protected void Run(string events) { scene.Run(events.Split(' ')).ToList(); }
    /// <summary>
    /// The stub's Find only walks active objects still in the scene, so Shown is false for hidden,
    /// destroyed and missing objects alike; Text throws when the object is missing.
    /// </summary>
    protected static bool Shown(string name) { return GameObject.Find(name) != null; }
    protected static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    protected List<GameObject> Column1 { get { return scene.globals.ladderButtonColumn1; } }
    protected List<GameObject> Column2 { get { return scene.globals.ladderButtonColumn2; } }
    /// <summary>
    /// Last throws on an empty ladderPieces list, so Top may only be read after at least one piece
    /// has been placed.
    /// </summary>
    protected Vector3 Top { get { return scene.globals.ladderPieces.Last().transform.position; } }
    /// <summary>
    /// This is the first object tagged Ladder in scene order, which the placing tests use as the
    /// base that the offsets of later pieces are measured from.
    /// </summary>
    protected static Vector3 FirstPiece { get { return GameObject.FindGameObjectsWithTag("Ladder").First().transform.position; } }
}

public class Features : SceneTest
{
    [Fact]
    public void Play_ClearsTheLastRoundAndDealsABackground()
    {
        // A round is played, left through the menu, and started again, so the asserts check that
        // the second play starts clean, with no pieces left over from the first round.
        Run("play dismiss piece 0 menu play");
        int background = scene.globals.SocialEconomicBackground;
        Assert.InRange(background, 1, 6);
        Assert.InRange(scene.globals.chosenEra, 0, 2);
        // The background runs from 1 to 6 and its popup sits at index background - 1; for example,
        // background 3 shows popups[2].
        Assert.True(scene.popups[background - 1].activeSelf);
        Assert.Equal("SEBAppear", scene.effects.lastPlayed.name);
        Assert.Equal("Turns left: 3", Text("Turns"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Ladder"));
        Assert.Empty(scene.globals.ladderPieces);
        Assert.False(Shown("InfoButton"));
    }

    [Fact]
    public void DismissingThePopup_BeginsATurn()
    {
        Run("play dismiss");
        Assert.DoesNotContain(scene.popups, p => p.activeSelf);
        Assert.True(scene.loop.isPlaying);
        Assert.Equal("TimerTick", scene.loop.lastPlayed.name);
        Assert.True(GameObject.Find("LadderUI").GetComponent<Canvas>().enabled);
        Assert.True(Shown("TimerAndScore"));
        Camera camera = scene.player.GetComponentInChildren<Camera>();
        Assert.Equal(4, camera.orthographicSize);
        // The camera is moved away by hand so that the snap event has something to undo; only x
        // and y follow the player, while z stays at -10.
        camera.transform.position = new Vector3(9, 9, -10);
        Run("snap");
        Assert.Equal(new Vector3(scene.player.transform.position.x, scene.player.transform.position.y, -10), camera.transform.position);
    }

    [Fact]
    public void LadderButtons_AreBuiltInBothColumnsWithTheirArt()
    {
        Assert.Equal(6, Column1.Count);
        Assert.Equal(6, Column2.Count);
        LadderPieceButton power = Column2[4].GetComponent<LadderPieceButton>();
        Assert.Equal(4, power.ladderButtonInstantiationID);
        Assert.Equal("LongIcon", power.GetComponent<Image>().sprite.name);
        Assert.Equal("LongStart", Column2[4].transform.GetComponentsInChildren<Image>()[1].sprite.name);
        // Button i sits i × 91 units below its column's top, so button 4 is at 4 × 91 = 364 below.
        Assert.Equal(-4 * 91, Column1[4].transform.localPosition.y);
    }

    [Fact]
    public void PlacingAPiece_TakesItsButtonAwayAndPutsThePieceOnTheTop()
    {
        Run("play dismiss piece 1");
        Assert.False(Column1[1].activeSelf || Column2[1].activeSelf);
        // Each placed piece moves the top: piece 1 adds (0, 1, 0), and piece 2 then adds (-1, 1,
        // 0), giving (-1, 2, 0) from the first piece.
        Assert.Equal(FirstPiece + new Vector3(0, 1, 0), Top);
        Run("piece 2");
        Assert.Equal(FirstPiece + new Vector3(-1, 2, 0), Top);
        // Three waypoints after two pieces, one more than the number of pieces placed.
        Assert.Equal(3, scene.levelController.GetComponent<WayPointsController>().WayPoints.Count);
        Assert.Equal("LadderPlace", scene.effects.lastPlayed.name);
    }

    [Fact]
    public void EndingTurns_JacobClimbsAndTheLastTurnEndsTheGame()
    {
        Run("play dismiss piece 0 piece 1 endturn wait 5");
        Assert.Equal(Top, scene.player.transform.position);
        Assert.Equal(3, scene.globals.totalHeight);
        Assert.InRange(scene.globals.score, 28, 29);
        Assert.Equal(2, scene.globals.TurnsLeft);
        Assert.True(Shown("NextTurn"));
        // Three turns make a game: after the first endturn two are left, and the two further
        // endturns use them up, so the summary replaces the NextTurn button.
        Run("nextturn endturn wait 1 nextturn endturn wait 1");
        Assert.True(Shown("GameOverSummary"));
        Assert.False(Shown("NextTurn"));
        int[] held = scene.levelController.GetComponent<EndOfGameScoreHolder>().ValuesArray();
        Assert.Equal(new[] { (int)scene.globals.score, 3, scene.globals.SocialEconomicBackground }, held);
    }

    [Fact]
    public void TimeRunningOut_RemovesTheUnreachedPiecesAndPlacingStartsAgainOnTheFirst()
    {
        // Waiting 31 seconds runs past the 30-second turn clock before endturn is pressed, so both
        // pieces of this turn are expected to vanish.
        Run("play dismiss piece 0 piece 1 wait 31");
        Assert.Empty(scene.globals.ladderPieces);
        Assert.Single(GameObject.FindGameObjectsWithTag("Ladder"));
        Assert.True(Shown("TimeUp"));
        Assert.False(GameObject.Find("LadderUI").GetComponent<Canvas>().enabled);
        Assert.False(scene.loop.isPlaying);
        // Running out of time here does not use up a turn: TurnsLeft stays at its starting 3.
        Assert.Equal(3, scene.globals.TurnsLeft);
        Run("nextturn piece 2");
        // With the pieces gone, the next piece goes back to one unit above the first piece.
        Assert.Equal(FirstPiece + new Vector3(0, 1, 0), Top);
    }

    [Fact]
    public void EndGame_GoesBackToTheMainMenu()
    {
        Run("play dismiss piece 0 menu");
        Assert.True(Shown("MainMenu") && Shown("InfoButton"));
        Assert.False(Shown("TimerAndScore") || scene.popups.Any(p => p.activeSelf) || Shown("Obstacle1"));
        Assert.Null(GameObject.FindWithTag("Player"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Ladder"));
        Assert.Equal(0, scene.globals.SocialEconomicBackground);
        Assert.False(scene.loop.isPlaying);
    }

    [Fact]
    public void ScoreScreen_OffersPostingOnlyWithAResult()
    {
        // The script signs up, then plays all three turns to the end of the game before opening
        // the score screen, so there is a result to post.
        Run("signup jacob secret jacob@example.com play dismiss piece 0 endturn wait 3 nextturn endturn wait 1 nextturn endturn wait 1 scores");
        Assert.True(scene.post.interactable);
        Assert.Equal(((int)scene.globals.score).ToString(), Text("ScoreValue"));
        Assert.Equal(scene.globals.score.ToString(), Text("Score"));
        Run("clearscores");
        Assert.Equal("None", Text("HeightValue"));
        Run("scores post");
        Assert.False(scene.post.interactable);
        Assert.False(Directory.Exists(Path.Combine(data, "kii", "buckets")));
    }

    [Fact]
    public void PostingAScore_SavesItInTheLeaderboard()
    {
        Run("signup jacob secret jacob@example.com play dismiss piece 0 endturn wait 3 nextturn endturn wait 1 nextturn endturn wait 1 scores post");
        string saved = Directory.GetFiles(Path.Combine(data, "kii", "buckets", "Leaderboard")).Single();
        JsonElement score = JsonDocument.Parse(File.ReadAllText(saved)).RootElement;
        Assert.Equal("jacob", score.GetProperty("username").GetString());
        // The background is saved as its number written as a string under mode.
        Assert.Equal(scene.globals.SocialEconomicBackground.ToString(), score.GetProperty("mode").GetString());
        // One piece gives a ladder height of 2 here, against 3 for two pieces in the climbing
        // test.
        Assert.Equal(2, score.GetProperty("ladderheight").GetDouble());
        Assert.Equal((int)scene.globals.score, score.GetProperty("score").GetInt32());
    }

    [Fact]
    public void Account_SignUpIsRememberedAndLoggedInAtTheNextStart()
    {
        Run("signupwindow");
        Assert.True(Shown("SignUpWindow"));
        Run("signup jacob secret jacob@example.com");
        Assert.False(Shown("SignUpWindow"));
        Assert.Equal("jacob", KiiUser.CurrentUser.Username);
        Run("signin");
        Assert.True(scene.leaderBoard.IsLoggedIn());
        // A new LadderScene in the same data folder stands for the next start of the game, which
        // should log the saved account in by itself.
        scene = new LadderScene();
        Assert.True(scene.leaderBoard.IsLoggedIn() && scene.leaderBoard.IsOnline());
        Run("signin signupwindow");
        Assert.True(scene.leaderBoard.IsLoggedIn());
        Assert.False(Shown("SignUpWindow"));
        // The saved login file holds the username, password and email, one per line; writing a
        // wrong password into it should stop the automatic login, so the window opens again.
        File.WriteAllLines(Path.Combine(data, "arrayInfo.dat"), new[] { "jacob", "wrong", "jacob@example.com" });
        scene = new LadderScene();
        Run("signupwindow");
        Assert.True(Shown("SignUpWindow"));
    }

    [Fact]
    public void LogInComponent_SignsUpAnUnknownUser()
    {
        Run("signup jacob secret jacob@example.com login jacob wrong jacob@example.com");
        Assert.False(GameObject.Find("LogIn").GetComponent<LogIn>().loggedIn);
        Run("login bob pw bob@example.com");
        Assert.Equal("bob", KiiUser.CurrentUser.Username);
        Assert.True(File.Exists(Path.Combine(data, "kii", "users", "bob")));
    }

    [Fact]
    public void LadderMenu_OpensAndCloses()
    {
        Run("ladderopen");
        Assert.Equal(2, scene.ladderMenu.GetComponent<Animator>().GetInteger("AnimState"));
        Assert.True(scene.ladderMenu.scrollView2.activeSelf);
        // The extra 1.2 seconds let the close, which finishes after a delay, complete before its
        // flag is read.
        Run("ladderclose wait 1.2");
        Assert.True(scene.ladderMenu.closeCheck1 && scene.ladderMenu.scrollView1.activeSelf);
        Run("ladderclose opencycle");
        Assert.False(scene.ladderMenu.scrollView1.activeSelf || scene.ladderMenu.scrollView2.activeSelf);
        Assert.True(scene.ladderMenu.closeCheck2 && scene.ladderMenu.openCycleFinished);
        Run("select");
        Assert.True(GameObject.Find("MenuButton").GetComponent<Animator>().GetBool("selected"));
    }

    [Fact]
    public void BackgroundMusic_PausesBetweenSongsAndWraps()
    {
        Assert.Equal("Song1", scene.music.lastPlayed.name);
        // After 61 seconds the first song has ended and the pause follows; 20 seconds later the
        // second song has begun, and 160 more seconds bring the list back round to Song1.
        Run("wait 61");
        Assert.False(scene.music.isPlaying);
        Run("wait 20");
        Assert.Equal("Song2", scene.music.lastPlayed.name);
        Run("wait 160");
        Assert.Equal("Song1", scene.music.lastPlayed.name);
    }

    [Fact]
    public void SoundEffects_FollowTheCamera()
    {
        Run("play dismiss piece 0 endturn wait 3");
        Transform sound = scene.globals.soundPlayer.transform;
        Assert.Equal(scene.player.GetComponentInChildren<Camera>().transform.position, sound.position);
        Run("menu");
        Assert.Equal(GameObject.FindWithTag("UICamera").transform.position, sound.position);
    }

    [Fact]
    public void MuteButton_SwitchesTheMixerAndIcon()
    {
        IconSwap mute = GameObject.Find("MuteButton").GetComponent<IconSwap>();
        Run("mute");
        mute.mixer.GetFloat("MasterVolume", out float volume);
        // -80 mutes and 0 restores the exposed MasterVolume parameter, and the icon switches to
        // match.
        Assert.Equal(-80, volume);
        Assert.Equal("SoundOff", mute.iconSubObject.GetComponent<Image>().sprite.name);
        Run("mute");
        mute.mixer.GetFloat("MasterVolume", out volume);
        Assert.Equal(0, volume);
    }

    [Fact]
    public void Credits_RollWhileTheMouseIsUp()
    {
        Transform credits = GameObject.Find("Credits").transform;
        Run("credits wait 1");
        Assert.InRange(credits.position.y, -505, -490);
        Run("mousedown wait 1");
        Assert.InRange(credits.position.y, -505, -490);
        Run("mouseup wait 20");
        // Twenty more seconds would carry them far past 600 at that speed, so a height between 600
        // and 605 shows the roll stops near its end.
        Assert.InRange(credits.position.y, 600, 605);
        Run("leavecredits");
        Assert.Equal(-600, credits.position.y);
        Assert.False(credits.parent.GetComponent<Canvas>().enabled);
    }

    [Fact]
    public void WebLinks_OpenTheirAddresses()
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // OpenURL in the stub only prints "open" and the address, so the console is captured to
        // see which addresses were asked for.
        Console.SetOut(output);
        Run("website link https://example.org/game");
        Console.SetOut(console);
        Assert.Contains("open https://example.com/ladder", output.ToString());
        Assert.Contains("open https://example.org/game", output.ToString());
    }

    [Fact]
    public void FirstRunPanel_IsShownOnlyOnce()
    {
        Assert.True(Shown("FirstRunPanel"));
        // A second scene in the same data folder stands for the next launch, which should remember
        // that the panel was already shown.
        scene = new LadderScene();
        Assert.False(Shown("FirstRunPanel"));
    }

    [Fact]
    public void DestroyAfterSeconds_RemovesTheObjectInTime()
    {
        Run("wait 2.5");
        Assert.True(Shown("Splash"));
        // The splash is still there at 2.5 seconds and gone by 3.5, so it is removed somewhere in
        // between.
        Run("wait 1");
        Assert.False(Shown("Splash"));
    }

    [Fact]
    public void Clock_CountsDownAndStopsAtZero()
    {
        Run("play dismiss wait 10");
        Assert.StartsWith("Time: 19.9", Text("Clock"));
        Run("endturn");
        Assert.StartsWith("Time: 29.9", Text("Clock"));
        Run("wait 40");
        Assert.Equal("Time: 00.00", Text("Clock"));
    }

    [Fact]
    public void PieceButton_SpawnsItsObjectAndTakesTheLastButtonsAway()
    {
        Run("oldpiece");
        Assert.Equal(new Vector3(0, 5, 0), GameObject.FindWithTag("OldPiece").transform.position);
        // The last buttons of both columns compare equal to null because they were destroyed,
        // while button 4 is untouched.
        Assert.True(Column1[5] == null && Column2[5] == null);
        Assert.True(Column1[4] != null);
    }

    [Fact]
    public void Panels_ShowAndHideAsClicked()
    {
        Run("info credits");
        Assert.True(Shown("InfoPanel"));
        Assert.True(GameObject.Find("CreditsCanvas").GetComponent<Canvas>().enabled);
        Run("play");
        Assert.False(Shown("InfoPanel"));
        UIStates popup = scene.popups[scene.globals.SocialEconomicBackground - 1].GetComponent<UIStates>();
        // With uses set to 2, two dismissals leave the popup up, and only the third one hides it.
        popup.uses = 2;
        Run("dismiss dismiss");
        Assert.True(popup.gameObject.activeSelf);
        Assert.True(scene.loop.isPlaying);
        Run("dismiss");
        Assert.False(popup.gameObject.activeSelf);
    }
}

public class Rules : SceneTest
{
    [Fact]
    public void PowerCards_AreDealtFromTheEndOfEachColumn()
    {
        HashSet<int> dealt = new HashSet<int>();
        // Eight seeds give eight deals, and each round is left through the menu so the next play
        // deals again.
        for (int seed = 0; seed < 8; seed++)
        {
            UnityEngine.Random.InitState(seed);
            Run("play dismiss menu");
            Assert.True(Column1.Take(4).All(b => b.activeSelf));
            // If button 4 is shown then button 5 is shown too, so one power card shows only the
            // last button and two show the last two.
            Assert.True(!Column1[4].activeSelf || Column1[5].activeSelf);
            Assert.Equal(Column1.Select(b => b.activeSelf), Column2.Select(b => b.activeSelf));
            dealt.Add(Column1.Count(b => b.activeSelf) - 4);
        }
        // Across the eight seeds, rounds with none, one and two power cards must all turn up.
        Assert.Equal(new HashSet<int> { 0, 1, 2 }, dealt);
    }

    [Fact]
    public void Obstacles_ArePlacedAboveTheLadderTop()
    {
        int placed = 0;
        for (int seed = 0; seed < 8; seed++)
        {
            UnityEngine.Random.InitState(seed);
            Run("play dismiss piece 3 endturn wait 3 nextturn");
            foreach (GameObject obstacle in new[] { "Obstacle1", "Obstacle2", "Obstacle3" }.Select(GameObject.Find).Where(o => o != null))
            {
                Vector3 offset = obstacle.transform.position - Top;
                // Offsets are rounded to three places so that float error from the summed
                // positions does not push them outside the allowed ranges.
                Assert.InRange(Math.Round(offset.y, 3), 2, 5);
                Assert.InRange(Math.Round(offset.x, 3), -2, 2);
                placed++;
            }
            Run("menu");
        }
        // At least one obstacle must appear across the eight seeds, and at most three per seed,
        // which caps the count at 24.
        Assert.InRange(placed, 1, 24);
    }

    [Fact]
    public void TimeRunningOutWhileJacobClimbs_StopsHimAndKeepsThePieceHeIsHeadingFor()
    {
        // With 0.7 of the turn's 30 seconds left, endturn starts the climb and the clock runs out
        // one second into it.
        Run("play dismiss piece 0 endturn wait 3 nextturn piece 1 piece 2 piece 3 wait 29.3 endturn wait 1");
        Assert.True(Shown("TimeUp"));
        // Four pieces were placed in all, but only three remain: the unreached one is removed,
        // while the piece Jacob is heading for stays.
        Assert.Equal(3, scene.globals.ladderPieces.Count);
        Assert.Equal(3, scene.globals.totalHeight);
        Vector3 stopped = scene.player.transform.position;
        Run("wait 5");
        Assert.Equal(stopped, scene.player.transform.position);
        Assert.Equal(2, scene.globals.TurnsLeft);
        Assert.False(Shown("NextTurn"));
    }

    [Fact]
    public void TimeRunningOutBeforeEndTurn_RemovesOnlyThisTurnsPiecesAndReopensTheTop()
    {
        Run("play dismiss piece 0 endturn wait 3 nextturn piece 1 piece 2 wait 31");
        Assert.Single(scene.globals.ladderPieces);
        // The one kept piece is the first turn's piece, which holds exactly one child object
        // besides itself.
        Assert.Equal(2, scene.globals.ladderPieces[0].GetComponentsInChildren<Transform>().Length);
        Vector3 kept = Top;
        Run("nextturn piece 3");
        Assert.Equal(kept + new Vector3(0, 1, 0), Top);
    }

    [Fact]
    public void SignUp_WithATakenNameKeepsTheWindowOpenAndSavesNothing()
    {
        Run("signup jacob secret jacob@example.com");
        // Deleting the saved login file keeps the new scene from logging in on its own, so the
        // second sign-up really tries the taken name.
        File.Delete(Path.Combine(data, "arrayInfo.dat"));
        scene = new LadderScene();
        Run("signupwindow signup jacob other other@example.com");
        Assert.True(Shown("SignUpWindow"));
        Assert.False(File.Exists(Path.Combine(data, "arrayInfo.dat")));
    }
}
