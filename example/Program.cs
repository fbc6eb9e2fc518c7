// The start: does Unity's part, and no more. It builds the game's scene from the real classes on the stand-in
// engine, with the fields set as the scene sets them (art and sound are blank placeholders), then performs the
// events named on the command line, each a click or animation event as the scene wires it to the scripts, and
// prints after each one short line of what changed. Without events it plays one game.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Candlelight.UI;
using KiiCorp.Cloud.Storage;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in its constructor and keeps the objects that the event actions and
/// Status need. Run and Do then perform the named events one at a time, and Status takes a
/// name-to-text snapshot after each one so that only the differences are printed.
/// </summary>
public class LadderScene
{
    /// <summary>
    /// The length of one frame in seconds. Do runs one frame of this length after every event.
    /// "wait" runs one Step less than the seconds it is given, because the frame that Do runs
    /// afterwards makes up the rest: "wait 5" runs 4.95 seconds, and Do's frame brings it to 5.
    /// </summary>
    public const float Step = 0.05f;
    /// <summary>
    /// The script used when no events are given. It has three turns, matching m_NumberOfTurns 3 set
    /// below. Each "piece" is followed by an index into ladderButtonColumn1, and each "wait" by its
    /// seconds, in the same flat list that Run walks.
    /// </summary>
    static readonly string[] OneGame = { "play", "dismiss", "piece", "0", "piece", "1", "endturn", "wait", "5",
        "nextturn", "piece", "2", "piece", "3", "endturn", "wait", "5", "nextturn", "piece", "0", "endturn", "wait", "5", "scores" };

    public GameObject levelController, player;
    public GlobalVariables globals;
    public GameController game;
    public UIController ui;
    public LeaderBoardController leaderBoard;
    public EndOfGameScoreReceiver receiver;
    public AudioSource music, effects, loop;
    public Button post;
    public OpenCloseMenu ladderMenu;
    /// <summary>
    /// Filled in the constructor as SEB1 to SEB6 and handed to InformationUIPanels. "dismiss"
    /// clicks the first one in this order that is active.
    /// </summary>
    public GameObject[] popups = new GameObject[6];
    /// <summary>
    /// These objects are shown by enabling their Canvas rather than by activating them, so Status
    /// lists them under "shown" by their enabled flag.
    /// </summary>
    readonly List<Canvas> m_Canvases = new List<Canvas>();
    /// <summary>
    /// Every object made through Panel, by name; a later panel with the same name replaces the
    /// entry. Status lists the ones that are active in the hierarchy, and several click events look
    /// their targets up here.
    /// </summary>
    readonly Dictionary<string, GameObject> m_Shown = new Dictionary<string, GameObject>();
    /// <summary>
    /// Event name to action. The action receives the arguments that followed the name on the
    /// command line.
    /// </summary>
    readonly Dictionary<string, Action<string[]>> m_Events = new Dictionary<string, Action<string[]>>();
    /// <summary>
    /// The previous Status snapshot. Do prints only the entries that differ from it, then replaces
    /// it.
    /// </summary>
    Dictionary<string, string> m_Last = new Dictionary<string, string>();

    public static void Main(string[] args)
    {
        LadderScene scene = new LadderScene();
        // The constructor has already stored its first snapshot here, so the start line prints
        // every entry rather than a diff.
        Console.WriteLine("start: " + string.Join(", ", scene.m_Last.Select(p => p.Key + " " + p.Value)));
        foreach (string line in scene.Run(args.Length > 0 ? args : OneGame)) Console.WriteLine(line);
    }

    /// <summary>Performs the events in order, each followed by its arguments, giving the line of what changed after each.</summary>
    public IEnumerable<string> Run(params string[] events)
    {
        for (int i = 0; i < events.Length; i++)
        {
            // The event's own arguments are the next count tokens. For {"piece","0","endturn"}: at
            // i=0 the count is 1, so Do gets ("piece", ["0"]). i then becomes 1, the loop's ++
            // makes it 2, and "endturn" runs next. An unknown name counts 0, so the tokens after
            // it are read as events.
            int count = ArgumentCount(events[i]);
            // If the list ends early, Take returns fewer tokens, and Do answers with its "needs"
            // line instead of running the action.
            yield return Do(events[i], events.Skip(i + 1).Take(count).ToArray());
            i += count;
        }
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject g = new GameObject(name, components);
        if (parent != null) g.transform.SetParent(parent.transform);
        return g;
    }

    /// <summary>
    /// Sets the active state and records the object in m_Shown, so it appears in "shown" and can be
    /// found by name.
    /// </summary>
    GameObject Panel(string name, GameObject parent, bool active, params Type[] components)
    {
        GameObject g = Make(name, parent, components);
        g.SetActive(active);
        m_Shown[name] = g;
        return g;
    }

    /// <summary>
    /// Named assets, so Status can print which clip a source last played or which icon is set.
    /// </summary>
    static AudioClip Clip(string name, float length) { return new AudioClip { name = name, length = length }; }
    static Sprite Art(string name) { return new Sprite { name = name }; }

    public LadderScene()
    {
        // Clears the engine and logs out, so every scene starts with no objects and no current
        // user.
        Engine.Reset();
        KiiUser.LogOut();

        GameObject uiCamera = Make("UICamera", null, typeof(Camera));
        uiCamera.tag = "UICamera";
        // Two AudioSources on one object. GetComponents returns them in order: the first becomes
        // the looped source for the timer tick and the second the one-shot source for effects.
        GameObject sound = Make("SoundPlayer", null, typeof(AudioSource), typeof(AudioSource), typeof(SoundPlayer));
        loop = sound.GetComponents<AudioSource>()[0].With("loop", true);
        effects = sound.GetComponents<AudioSource>()[1];
        SoundPlayer soundPlayer = sound.GetComponent<SoundPlayer>().With("m_PlayLoopedAudio", loop, "m_PlayOnceAudio", effects);
        // Each name is assigned to the SoundPlayer field "m_" plus that name, as a one-second
        // clip.
        foreach (string clip in new[] { "MenuSelect", "MenuHighlight", "MenuBack", "SEBAppear", "SEBClose", "LadderSelect",
                                        "LadderPlace", "LadderDiscard", "LadderError", "TimerStart", "TimerTick", "TimerFinish" })
            soundPlayer.With("m_" + clip, Clip(clip, 1));
        music = Make("BackgroundMusic", null, typeof(AudioSource)).GetComponent<AudioSource>();
        music.gameObject.AddComponent<BackgroundMusic>().backgroundMusic = new[] { Clip("Song1", 60), Clip("Song2", 60), Clip("Song3", 60) };

        // Prefabs, outside the scene.
        GameObject playerPrefab = Engine.Prefab(Make("Player", null, typeof(JacobMovementController)));
        // Status finds Jacob by this tag to report his position and his camera.
        playerPrefab.tag = "Player";
        // The camera is a child of the player at z -10. CameraScroll.SnapToPlayer reads the
        // parent's position and keeps this z.
        Make("Camera", playerPrefab, typeof(Camera), typeof(CameraScroll), typeof(CameraZoom)).transform.position = new Vector3(0, 0, -10);
        // Index 0 is the first ladder piece, and InstantiateLadderPieces indexes this array by a
        // button's instantiation ID. The two numbers give each piece's snap point offset, which is
        // where the next piece goes.
        GameObject[] pieces = { LadderPiece("FirstLadderPiece", 0, 1), LadderPiece("Straight", 0, 1), LadderPiece("Left", -1, 1),
                                LadderPiece("Right", 1, 1), LadderPiece("Long", 0, 2) };
        // Only the first piece is flagged, so only its Awake adds its centre as Jacob's first
        // waypoint.
        pieces[0].GetComponent<SnapPointController>().With("m_FirstLadderPiece", true);
        // Gives the piece used by each of the six buttons. Its instantiation ID is this value plus
        // one, which skips the first piece. For example, button 2 has value 2, so ID 3 spawns
        // pieces[3] "Right", and sprite ID 2 picks ladderIcons[2], also Right's icon.
        int[] pieceOfButton = { 0, 1, 2, 0, 3, 3 };
        GameObject[] buttons = new GameObject[pieceOfButton.Length];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = Engine.Prefab(Make("LadderButton" + i, null, typeof(RectTransform), typeof(Image), typeof(LadderPieceButton)));
            Image startPoint = Make("StartPoint", buttons[i], typeof(Image)).GetComponent<Image>();
            buttons[i].GetComponent<LadderPieceButton>().With("m_SpriteID", pieceOfButton[i], "m_StartPointID", pieceOfButton[i],
                "m_StartPointImageComponent", startPoint, "m_InstantiationID", pieceOfButton[i] + 1);
        }
        // Tagged so Status can count the copies that PieceButton makes.
        GameObject oldPiece = Engine.Prefab(Make("OldPiece", null));
        oldPiece.tag = "OldPiece";

        // The LevelController.
        levelController = Make("LevelController", null, typeof(GlobalVariables), typeof(UIController), typeof(GameController),
            typeof(WayPointsController), typeof(InformationUIPanels), typeof(EndOfGameScoreHolder), typeof(InstantiateLadderPieces),
            typeof(ActiveOnFirstRun));
        // JacobMovementController and SnapPointController find the LevelController by this tag in
        // Awake.
        levelController.tag = "LevelController";
        globals = levelController.GetComponent<GlobalVariables>();
        game = levelController.GetComponent<GameController>().With("m_playerSpawnOfset", new Vector3(2, 0, 0));
        ui = levelController.GetComponent<UIController>();
        List<GameObject> obstacles = new List<GameObject>();
        // Three hidden obstacles. Because they are made with Panel, they appear under "shown" once
        // activated, and ClearLadderAndObstacleLists hides them again.
        for (int i = 1; i <= 3; i++) obstacles.Add(Panel("Obstacle" + i, null, false));
        // RandomStartingPosition draws x between -4 and 4, while y and z stay at 0 because both
        // bounds are 0 there.
        globals.With("obstacles", obstacles, "soundPlayer", soundPlayer, "cameraScrollFocusPoint", Panel("CameraFocus", null, false),
            "soundScapeManagers", new[] { Make("Era1", null), Make("Era2", null), Make("Era3", null) },
            "firstLadderPiecePrefab", pieces[0], "PlayerPrefab", playerPrefab, "PowerCardCount", 2, "obstacleUnitsMinUp", 2,
            "obstacleUnitsMaxUp", 3, "obstacleUnitsLeft", -2, "obstacleUnitsRight", 2, "m_NumberOfTurns", 3,
            "m_StartingPositionMin", new Vector3(-4, 0, 0), "m_StartingPositionMax", new Vector3(4, 0, 0));
        levelController.GetComponent<InstantiateLadderPieces>().With("m_LadderPiecePrefabs", pieces);

        // The UI that UIController and InformationUIPanels show.
        GameObject ladderUI = Make("LadderUI", null, typeof(Canvas));
        // Starts disabled. The "piece" and "endturn" clicks reach their targets only while it is
        // enabled.
        ladderUI.GetComponent<Canvas>().enabled = false;
        GameObject timerAndScore = Panel("TimerAndScore", null, false);
        Make("Clock", timerAndScore, typeof(Text), typeof(Timer));
        for (int i = 0; i < popups.Length; i++)
            popups[i] = Panel("SEB" + (i + 1), null, false, typeof(UIStates)).GetComponent<UIStates>().With("m_ThisIsAsebPopup", true).gameObject;
        // Icons and start-point art are made for every piece except the first, so sprite and
        // start-point IDs 0 to 3 match pieces 1 to 4.
        ui.With("ladderIcons", pieces.Skip(1).Select(p => Art(p.name + "Icon")).ToArray(), "ladderStartPoints", pieces.Skip(1).Select(p => Art(p.name + "Start")).ToArray(),
            "m_TurnText", Make("Turns", null, typeof(Text)).GetComponent<Text>(), "m_LadderUICanvas", ladderUI.GetComponent<Canvas>(),
            "m_TimerAndScoreUI", timerAndScore, "m_GameOverSummary", Panel("GameOverSummary", null, false),
            "m_NextTurnButton", Panel("NextTurn", null, false, typeof(UIStates)), "m_TimeUpPanel", Panel("TimeUp", null, false, typeof(UIStates)),
            "m_MainMenu", Panel("MainMenu", null, true));
        // NextTurn and TimeUp are flagged as popups, like the SEB panels.
        m_Shown["NextTurn"].GetComponent<UIStates>().With("m_ThisIsAsebPopup", true);
        m_Shown["TimeUp"].GetComponent<UIStates>().With("m_ThisIsAsebPopup", true);
        levelController.GetComponent<InformationUIPanels>().With("m_sebUIPanels", popups,
            "m_MainMenuInfoPanel", Panel("InfoPanel", null, false, typeof(UIStates)), "m_MainMenuInfoPanelButton", Panel("InfoButton", null, true));

        // The ladder menu: the two button columns and the menu that opens and closes them.
        GameObject column1 = Make("Column1", ladderUI, typeof(NewLadderButtons));
        column1.tag = "LadderButtonBG";
        // Column 1 gets the six button prefabs. The "piece" event later indexes the list it builds
        // in GlobalVariables.
        column1.GetComponent<NewLadderButtons>().With("ladderMenu1GO", Make("Menu1", ladderUI, typeof(RectTransform)),
            "ladderPanel", Make("Panel1", column1).transform, "ladderPieces", buttons);
        GameObject column2 = Make("Column2", ladderUI, typeof(LadderButtonSecondColumn));
        column2.tag = "LadderButtonBGSC";
        column2.GetComponent<LadderButtonSecondColumn>().With("ladderMenu2GO", Make("Menu2", ladderUI, typeof(RectTransform)),
            "column1GO", column1, "ladderPanel", Make("Panel2", column2).transform);
        // Status reads this Animator's "AnimState" integer and the menu's scroll views and check
        // flags.
        ladderMenu = Make("OpenCloseMenu", ladderUI, typeof(Animator), typeof(OpenCloseMenu)).GetComponent<OpenCloseMenu>();
        foreach (string field in new[] { "scrollView1", "scrollView2", "redButton", "scrollBar1GO", "scrollBar2GO", "panel1", "panel2" })
            ladderMenu.With(field, Make(field, ladderMenu.gameObject));
        // Only these four fields get an Image component.
        foreach (string field in new[] { "button1", "button2", "button1LPBG", "button2LPBG" })
            ladderMenu.With(field, Make(field, ladderMenu.gameObject, typeof(Image)));
        // Status reads this Animator's "selected" flag, which "select" and "deselect" change
        // through MenuAnimation.
        Make("MenuButton", ladderUI, typeof(Animator), typeof(MenuAnimation));
        // Each "oldpiece" press spawns a copy of the OldPiece prefab at (0, 5, 0).
        Make("PieceButton", ladderUI, typeof(RectTransform), typeof(PieceButton)).GetComponent<PieceButton>()
            .With("spawnObject", oldPiece, "spawnPoint", new Vector3(0, 5, 0)).transform.With("rect", new Rect(100, 100));

        // The score screen and the Kii object.
        GameObject kii = Make("Kii", null, typeof(PELNOZAKiiScores), typeof(LeaderBoardController));
        GameObject signUpWindow = Panel("SignUpWindow", null, false);
        // The three inputs are in the order name, password, email. The "signup" event fills them
        // by index in that order.
        leaderBoard = kii.GetComponent<LeaderBoardController>().With("signUpWindow", signUpWindow, "m_signUpInputs",
            new[] { "Name", "Password", "Email" }.Select(n => Make(n, signUpWindow, typeof(InputField)).GetComponent<InputField>()).ToArray());
        GameObject scoreScreen = Panel("ScoreScreen", null, false, typeof(UIStates), typeof(EndOfGameScoreReceiver));
        Make("Score", scoreScreen, typeof(Text), typeof(GetScoreOnEnable));
        // Status reads the three texts named here as the score screen's values.
        receiver = scoreScreen.GetComponent<EndOfGameScoreReceiver>().With("m_kiiInitializer", kii,
            "m_postScoreButton", (post = Make("Post", scoreScreen, typeof(Button)).GetComponent<Button>()).gameObject,
            "m_scoreButtons", new[] { "ScoreValue", "HeightValue", "BackgroundValue" }.Select(n => Make(n, scoreScreen, typeof(Text))).ToArray());
        // Wiring onClick lets the "post" event's Click reach SendScoresToPELNOZAKiiScores. Status
        // reports whether the button is interactable.
        post.onClick = receiver.SendScoresToPELNOZAKiiScores;

        // The rest of the menus.
        GameObject credits = Make("CreditsCanvas", null, typeof(Canvas), typeof(UIStates));
        credits.GetComponent<Canvas>().enabled = false;
        // The credits start at y -600 with speed 100. Status prints their y so the scroll can be
        // followed.
        Make("Credits", credits, typeof(RectTransform), typeof(CreditScript)).GetComponent<CreditScript>().With("speed", 100f)
            .transform.With("rect", new Rect(400, 600)).position = new Vector3(0, -600, 0);
        GameObject mute = Make("MuteButton", null, typeof(IconSwap));
        // Status reads the mixer float named by audioVolume and the icon's current sprite.
        mute.GetComponent<IconSwap>().With("iconSubObject", Make("Icon", mute, typeof(Image)), "iconOn", Art("SoundOn"), "iconOff", Art("SoundOff"),
            "mixer", new AudioMixer(), "audioVolume", "MasterVolume");
        ExternalURL website = Make("Website", null, typeof(ExternalURL)).GetComponent<ExternalURL>();
        website.websiteURL = "https://example.com/ladder";
        GameObject links = Make("Links", null, typeof(HyperText), typeof(HyperTextHyperLink));
        // Clicking a link name in HyperText goes to the hyperlink component's OnClick.
        links.GetComponent<HyperText>().ClickedLink = links.GetComponent<HyperTextHyperLink>().OnClick;
        Panel("FirstRunPanel", null, true, typeof(CheckFirstRun));
        // The splash is set to be destroyed 3 seconds from the start. Status skips null entries in
        // m_Shown.
        Panel("Splash", null, true, typeof(DestroyAfterSeconds)).GetComponent<DestroyAfterSeconds>().With("m_Timer", 3f, "m_RunFromStart", true);

        Canvas ladderCanvas = ladderUI.GetComponent<Canvas>();
        // Hides the main menu, then starts the game.
        m_Events["play"] = a => Click(m_Shown["MainMenu"], b => { ui.MainMenuActive(false); game.StartGame(); });
        // With no active popup, FirstOrDefault gives null, and Click prints that the button is not
        // shown.
        m_Events["dismiss"] = a => Click(popups.FirstOrDefault(p => p.activeSelf), p => p.GetComponent<UIStates>().Dismiss());
        // int.Parse throws on a non-number, and an index past the column's count throws. Neither
        // happens while the canvas is disabled, because the index is then not parsed.
        m_Events["piece"] = a => Click(ladderCanvas.enabled ? globals.ladderButtonColumn1[int.Parse(a[0])] : null,
                                       b => b.GetComponent<LadderPieceButton>().SpawnLadderPiece());
        // The order is canvas off, then the clock's EndTurn, then the GameController's EndTurn.
        m_Events["endturn"] = a => Click(ladderCanvas.enabled ? ladderUI : null,
                                         b => { ui.DeactivateLadderUICanvas(); timerAndScore.GetComponentInChildren<Timer>().EndTurn(); game.EndTurn(); });
        // NextTurn is checked before TimeUp; whichever is active first is dismissed.
        m_Events["nextturn"] = a => Click(new[] { m_Shown["NextTurn"], m_Shown["TimeUp"] }.FirstOrDefault(p => p.activeSelf),
                                          p => p.GetComponent<UIStates>().Dismiss());
        m_Events["snap"] = a => Click(timerAndScore, b => game.SnapToPlayer());
        // This event needs no click. It hides every end-of-game panel and the SEB panel, then ends
        // the game.
        m_Events["menu"] = a => { ui.GameOverSummaryActive(false); ui.TimeUpPanelActive(false); ui.NextTurnButtonActive(false);
            scoreScreen.SetActive(false); levelController.GetComponent<InformationUIPanels>().DisplaySEBUIPanel(false); game.EndGame(); };
        m_Events["info"] = a => Click(m_Shown["InfoButton"], b => m_Shown["InfoPanel"].GetComponent<UIStates>().Activate());
        // The invariant culture makes "5.5" parse the same way on any locale.
        m_Events["wait"] = a => Engine.Run(float.Parse(a[0], System.Globalization.CultureInfo.InvariantCulture) - Step, Step);
        m_Events["scores"] = a => { scoreScreen.GetComponent<UIStates>().Activate(); receiver.GetScores(); };
        m_Events["clearscores"] = a => receiver.ClearScores();
        m_Events["post"] = a => post.Click();
        m_Events["signupwindow"] = a => leaderBoard.EnableSignUpWindow();
        // The three arguments are written into the inputs before SignUp reads them.
        m_Events["signup"] = a => { for (int i = 0; i < 3; i++) leaderBoard.m_signUpInputs[i].text = a[i]; leaderBoard.SignUp(); };
        m_Events["signin"] = a => leaderBoard.SignIn();
        // Each "login" makes a new LogIn object with these three fields set.
        m_Events["login"] = a => Make("LogIn", null, typeof(LogIn)).GetComponent<LogIn>().With("username", a[0], "password", a[1], "email", a[2]);
        m_Events["ladderopen"] = a => ladderMenu.LadderMenu();
        m_Events["ladderclose"] = a => ladderMenu.CloseLadderMenu();
        m_Events["closecheck1"] = a => ladderMenu.ClosingAnimationCheck1();
        m_Events["closecheck2"] = a => ladderMenu.ClosingAnimationCheck2();
        m_Events["opencycle"] = a => ladderMenu.OpenCycle();
        m_Events["select"] = a => ladderUI.GetComponentInChildren<MenuAnimation>().EnterExitMenu(true);
        m_Events["deselect"] = a => ladderUI.GetComponentInChildren<MenuAnimation>().EnterExitMenu(false);
        m_Events["mute"] = a => mute.GetComponent<IconSwap>().ChangeState();
        m_Events["credits"] = a => { credits.GetComponent<UIStates>().ActivateCanvas(true); credits.GetComponentInChildren<CreditScript>().CreditsPage(); };
        m_Events["leavecredits"] = a => { credits.GetComponentInChildren<CreditScript>().LeaveCredits(); credits.GetComponent<UIStates>().ActivateCanvas(false); };
        // Mouse button 0 stays held until "mouseup".
        m_Events["mousedown"] = a => Input.Hold(0, true);
        m_Events["mouseup"] = a => Input.Hold(0, false);
        m_Events["website"] = a => website.LinkToWebsite();
        m_Events["link"] = a => links.GetComponent<HyperText>().Click(a[0]);
        m_Events["oldpiece"] = a => ladderUI.GetComponentInChildren<PieceButton>().Pressed();

        m_Canvases.Add(ladderUI.GetComponent<Canvas>());
        m_Canvases.Add(credits.GetComponent<Canvas>());
        // One frame runs before the first snapshot, so the start state is taken after the scripts'
        // first frame.
        Engine.Frame(Step);
        m_Last = Status();
    }

    static GameObject LadderPiece(string name, float snapX, float snapY)
    {
        // The "Ladder" tag lets InstantiateLadderPieces find the first piece while no piece has
        // been placed.
        GameObject piece = Engine.Prefab(Make(name, null, typeof(SnapPointController)));
        piece.tag = "Ladder";
        GameObject snapPoint = Make("SnapPoint", piece);
        // The offset is where the next piece's centre goes. For Left, (-1, 1) puts the next piece
        // one unit left and one up.
        snapPoint.transform.position = new Vector3(snapX, snapY, 0);
        piece.GetComponent<SnapPointController>().With("m_SnapPoint", snapPoint);
        return piece;
    }

    // A click reaches only what is shown.
    static void Click(GameObject target, Action<GameObject> onClick)
    {
        // activeInHierarchy makes anything under an inactive parent count as hidden too.
        if (target != null && target.activeInHierarchy) onClick(target);
        else Console.WriteLine("that button is not shown");
    }

    int ArgumentCount(string name)
    {
        // signup and login take three arguments, piece, wait and link take one, and every other
        // name takes none.
        return name == "signup" || name == "login" ? 3 : name == "piece" || name == "wait" || name == "link" ? 1 : 0;
    }

    /// <summary>Performs one event, runs a frame, and returns the line of what changed.</summary>
    public string Do(string name, params string[] args)
    {
        if (!m_Events.TryGetValue(name, out Action<string[]> action))
            return name + ": unknown event";
        // The action runs only with enough arguments; any extra arguments are passed along unused.
        if (args.Length < ArgumentCount(name))
            return name + ": needs " + ArgumentCount(name) + " argument(s)";
        action(args);
        Engine.Frame(Step);
        Dictionary<string, string> now = Status();
        // A key missing from the previous snapshot, or with different text, counts as changed.
        string changed = string.Join(", ", now.Where(p => !m_Last.TryGetValue(p.Key, out string v) || v != p.Value).Select(p => p.Key + " " + p.Value));
        m_Last = now;
        // Trim drops the trailing space left when there are no arguments, giving for example
        // "endturn: no change".
        return (name + " " + string.Join(" ", args)).Trim() + ": " + (changed.Length > 0 ? changed : "no change");
    }

    /// <summary>What the player sees and hears, by name.</summary>
    public Dictionary<string, string> Status()
    {
        // Looked up again on each call, because the player object is made only once the game
        // starts.
        player = GameObject.FindWithTag("Player");
        Camera camera = player == null ? null : player.GetComponentInChildren<Camera>();
        // This is -1 when no piece is placed, and then no top position is printed.
        int last = globals.ladderPieces.Count - 1;
        IconSwap mute = GameObject.Find("MuteButton").GetComponent<IconSwap>();
        float volume;
        mute.mixer.GetFloat(mute.audioVolume, out volume);
        // Where the leaderboard's entries are stored as files. "posted" counts them, or shows 0 if
        // the folder does not exist yet.
        string board = System.IO.Path.Combine(Application.persistentDataPath, "kii", "buckets", "Leaderboard");
        // A source's last clip name while it is playing, otherwise "none".
        Func<AudioSource, string> heard = s => s.isPlaying ? s.lastPlayed.name : "none";
        // "-" for an object that cannot be found.
        Func<string, string> text = n => { GameObject g = GameObject.Find(n); return g == null ? "-" : g.GetComponent<Text>().text; };
        // Lists the list indexes of the active buttons. IndexOf returns the first match, so an
        // object listed twice reports its first index.
        Func<List<GameObject>, string> shownButtons = c => string.Join(",", c.Where(b => b != null && b.activeSelf).Select(b => c.IndexOf(b)));
        return new Dictionary<string, string>
        {
            ["turns"] = globals.TurnsLeft + " (" + text("Turns") + ")", ["score"] = globals.score.ToString("0.##"),
            ["height"] = globals.totalHeight.ToString(), ["background"] = globals.SocialEconomicBackground.ToString(),
            ["era"] = globals.chosenEra.ToString(),
            ["ladder"] = globals.ladderPieces.Count + " pieces" + (last < 0 ? "" : ", top at " + globals.ladderPieces[last].transform.position),
            ["Jacob"] = player == null ? "none" : player.transform.position.ToString(),
            ["camera"] = camera == null ? "none" : camera.transform.position + " size " + camera.orthographicSize,
            ["sound at"] = globals.soundPlayer.transform.position.ToString(),
            ["shown"] = string.Join(" ", m_Shown.Where(p => p.Value != null && p.Value.activeInHierarchy).Select(p => p.Key)
                                         .Concat(m_Canvases.Where(c => c.enabled).Select(c => c.gameObject.name))),
            ["buttons"] = shownButtons(globals.ladderButtonColumn1) + " | " + shownButtons(globals.ladderButtonColumn2),
            ["clock"] = text("Clock"), ["score text"] = text("Score"),
            ["held"] = string.Join(" ", levelController.GetComponent<EndOfGameScoreHolder>().ValuesArray()),
            ["score screen"] = text("ScoreValue") + " " + text("HeightValue") + " " + text("BackgroundValue"),
            ["post"] = post.interactable ? "enabled" : "disabled",
            ["posted"] = (System.IO.Directory.Exists(board) ? System.IO.Directory.GetFiles(board).Length : 0).ToString(),
            ["user"] = (KiiUser.CurrentUser == null ? "none" : KiiUser.CurrentUser.Username) + (leaderBoard.IsLoggedIn() ? ", logged in" : ""),
            ["ladder menu"] = "state " + ladderMenu.GetComponent<Animator>().GetInteger("AnimState") + (ladderMenu.scrollView1.activeSelf ? ", scroll view 1" : "")
                + (ladderMenu.scrollView2.activeSelf ? ", scroll view 2" : "") + (ladderMenu.closeCheck1 ? ", closecheck1" : "")
                + (ladderMenu.closeCheck2 ? ", closecheck2" : "") + (ladderMenu.openCycleFinished ? ", open cycle finished" : ""),
            ["menu selected"] = GameObject.Find("MenuButton").GetComponent<Animator>().GetBool("selected").ToString(),
            ["music"] = heard(music), ["tick"] = heard(loop), ["effect"] = heard(effects),
            ["volume"] = volume + " dB, icon " + mute.iconSubObject.GetComponent<Image>().sprite,
            ["credits at"] = GameObject.Find("Credits").transform.position.y.ToString("0.#"),
            ["old pieces"] = GameObject.FindGameObjectsWithTag("OldPiece").Length.ToString(),
        };
    }
}

static class SceneFields
{
    /// <summary>Sets fields by name, public or serialized private, as a scene file does.</summary>
    public static T With<T>(this T target, params object[] namesAndValues)
    {
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            FieldInfo field = null;
            // GetField does not return private fields declared on a base class, so the loop walks
            // up the base types until one declares the name. A name that no type declares runs out
            // of base types and throws.
            for (Type t = target.GetType(); field == null; t = t.BaseType)
                field = t.GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A value of the wrong type makes SetValue throw.
            field.SetValue(target, namesAndValues[i + 1]);
        }
        // Returns the target so that calls can be chained, as the constructor does.
        return target;
    }
}
