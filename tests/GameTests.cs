/*
 * One short test a job of ../shared/JOBS.md, played through the host example's scenes and the
 * game's real scripts, then the rules those jobs rest on. Results are read on screen, in the
 * GameManager or at the game server's stand-in.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Xunit makes a new instance for each test, but GameServer, the scene list and the UnityEngine
/// statics are process-wide, so the assembly attribute keeps test classes from running at the same
/// time.
/// </summary>
public class GameTests
{
    static readonly List<string> posted = new List<string>();
    /// <summary>
    /// A static initializer, so the server starts once, the first time GameTests is used, and every
    /// test posts to the same address.
    /// </summary>
    static readonly string url = StartServer();
    /// <summary>
    /// Belongs to one instance, so each test starts with an empty log.
    /// </summary>
    readonly List<string> log = new List<string>();

    static string StartServer()
    {
        // Binding port 0 lets the system choose a free loopback port. The listener is stopped
        // right away so that GameServer can bind that same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // The server is given posted.Add as the callback for what it receives.
        GameServer.Start(address, posted.Add);
        return address;
    }

    /// <summary>
    /// Runs before each test: it empties the server record and restarts the game with the username
    /// that the JSON checks below expect, then sends printed lines to this test's log.
    /// </summary>
    public GameTests()
    {
        posted.Clear();
        Game.Start(url, "ana");
        Host.print = log.Add;
    }

    /// <summary>
    /// Hands each action string to Game.Act in order. The verbs used below are wait, send, touch,
    /// leave, toggle, axis, key and type.
    /// </summary>
    static void Play(params string[] actions)
    {
        foreach (string action in actions)
            Game.Act(action);
    }

    /// <summary>
    /// LoadScene only records a pending index. The short wait lets that load run at a frame's end
    /// before the test reads the new scene.
    /// </summary>
    static void Scene(int index)
    {
        SceneManager.LoadScene(index);
        Play("wait 0.04");
    }

    /// <summary>
    /// Build indexes follow the order in which the host registered scenes with AddScene.
    /// </summary>
    static int Active => SceneManager.GetActiveScene().buildIndex;

    /// <summary>
    /// Looked up by tag on every use, so it finds the current GameManager after scene loads.
    /// </summary>
    static GameManager GM => GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

    static PauseMenu Pause => Object.FindObjectOfType<PauseMenu>();

    static string Shown(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// Matching "POST /nivel " with its trailing space keeps "/nivel" from matching a longer path.
    /// Last throws when nothing matches, which fails the test.
    /// </summary>
    static string Posted(string path) => posted.Last(line => line.StartsWith("POST " + path + " "));

    [Fact]
    public void IntroVideoLoadsTheMainMenuAfterTheClip()
    {
        // At 2.9 s the intro is still scene 0; by 3.1 s the main menu is active, so the clip ends
        // between the two.
        Play("wait 2.9");
        Assert.Equal(0, Active);
        Play("wait 0.2");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MainMenuPlaysOrQuits()
    {
        Scene(1);
        Play("send MainMenu jugar", "wait 0.02");
        Assert.Equal("SelectLevel", SceneManager.GetActiveScene().name);
        Scene(1);
        // Application.Quit is only seen through the Host.quit flag it sets.
        Play("send MainMenu salir");
        Assert.True(Host.quit);
    }

    [Fact]
    public void SliderSetsTheMixersVolume()
    {
        Scene(1);
        Play("send OptionsMenu setVolume -20");
        Game.mixer.GetFloat("volume", out float volume);
        Assert.Equal(-20, volume);
    }

    [Fact]
    public void TogglesChooseTheCharacter()
    {
        Scene(1);
        // Astronauta gives id 1 and Cientifico gives id 2. Astronauta is switched off before
        // Cientifico is switched on.
        Play("toggle Astronauta on", "wait 0.02");
        Assert.Equal(1, GM.character_id);
        Play("toggle Astronauta off", "toggle Cientifico on", "wait 0.02");
        Assert.Equal(2, GM.character_id);
    }

    [Fact]
    public void LevelSpawnsTheChosenCharacterAndLightsFinishedArtifacts()
    {
        // GameManager is set before the load, so the level reads it when it starts. levels is
        // zero-based: levels[1] lights Artefacto2 white while Artefacto1 stays black.
        GM.character_id = 2;
        GM.levels[1] = true;
        Scene(2);
        Play("wait 0.1");
        Assert.Equal(new Vector3(0, 0), GameObject.Find("Cientifico(Clone)").transform.position);
        Assert.Null(GameObject.Find("Astronauta(Clone)"));
        Assert.Equal(new Color(1, 1, 1, 1), GameObject.Find("Artefacto2").GetComponent<Image>().color);
        Assert.Equal(new Color(0, 0, 0, 1), GameObject.Find("Artefacto1").GetComponent<Image>().color);

        // An id of 3 is out of range: the test expects a warning and no object tagged Player.
        GM.character_id = 3;
        Scene(2);
        Assert.Contains("Warning: Character_id incorrecto", log);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
    }

    [Fact]
    public void AxesWalkThePlayerUnlessTimeIsStopped()
    {
        GM.character_id = 1;
        Scene(2);
        // One second at axis 1 must move x to between 4.8 and 5, about five units per second.
        // Moving right flips the sprite and sets Speed to 1.
        Play("axis Horizontal 1", "wait 1");
        GameObject player = GameObject.Find("Astronauta(Clone)");
        Assert.InRange(player.transform.position.x, 4.8f, 5f);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(1f, player.GetComponent<Animator>().parameters["Speed"]);

        // With timeScale at 0 after Pause, the opposite axis neither moves the player nor flips
        // the sprite back.
        Play("send PauseMenu Pause", "axis Horizontal -1", "wait 1");
        Assert.InRange(player.transform.position.x, 4.8f, 5f);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void NpcTalksUntilTheEndOrUntilLeft()
    {
        GM.character_id = 1;
        Scene(3);
        Animator box = GameObject.Find("DialogueBox").GetComponent<Animator>();
        Play("touch Astronauta(Clone) NPC", "wait 2");
        Assert.Equal(true, box.parameters["IsOpen"]);
        Assert.Equal("Marina", Shown("Nombre"));
        Assert.Equal("Los corales del arrecife se estan muriendo.", Shown("Dialogo"));
        // There are two sentences: the second shows after 0.2 s, and a third call closes the box.
        Play("send DialogueManager DisplayNextSentence", "wait 0.2");
        Assert.Equal("Suelta", Shown("Dialogo"));
        Play("send DialogueManager DisplayNextSentence");
        Assert.Equal(false, box.parameters["IsOpen"]);

        // Leaving and touching again reopens the dialogue, and leaving closes it at any point.
        Play("leave Astronauta(Clone) NPC", "touch Astronauta(Clone) NPC");
        Assert.Equal(true, box.parameters["IsOpen"]);
        Play("leave Astronauta(Clone) NPC");
        Assert.Equal(false, box.parameters["IsOpen"]);
    }

    [Fact]
    public void OnlyThePlayerOpensDoorsAndTheMinigameEntry()
    {
        GM.character_id = 1;
        Scene(2);
        // An object other than the player at Puerta5 loads nothing even after 3.1 s. The player's
        // touch loads scene 5 between 2.9 and 3.1 s.
        Play("touch Encuesta Puerta5", "wait 3.1");
        Assert.Equal(2, Active);
        Play("touch Astronauta(Clone) Puerta5", "wait 2.9");
        Assert.Equal(2, Active);
        Play("wait 0.2");
        Assert.Equal(5, Active);
        Play("touch Astronauta(Clone) StartMinigame", "wait 3.1");
        Assert.Equal(6, Active);
    }

    [Fact]
    public void PauseMenuStopsTimeAndMovesBetweenScenes()
    {
        Scene(2);
        Play("send PauseMenu Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Pause.PauseMenuUI.activeSelf);
        // Resume followed by InfoIn leaves time stopped until InfoOut restores 1 and hides both
        // panels.
        Play("send PauseMenu Resume", "send PauseMenu InfoIn");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Pause.InfoMenuUI.activeSelf);
        Play("send PauseMenu InfoOut");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Pause.PauseMenuUI.activeSelf || Pause.InfoMenuUI.activeSelf);

        // Each button is pressed from the scene the previous one reached: 2→3, 3→4, 4→3, 3→2, 2
        // reloads to 2, 2→1. After each load the game is unpaused and exactly one pause_menu
        // object exists.
        int[] expected = { 3, 4, 3, 2, 2, 1 };
        string[] buttons = { "goMinigame", "goMinigame", "goMiniworld", "goLevelSelect", "reloadScene", "MenuPrincipal" };
        for (int i = 0; i < buttons.Length; i++)
        {
            Play("send PauseMenu Pause", "send PauseMenu " + buttons[i], "wait 3.1");
            Assert.Equal(expected[i], Active);
            Assert.False(PauseMenu.GameIsPaused);
            Assert.Single(GameObject.FindGameObjectsWithTag("pause_menu"));
        }
    }

    [Fact]
    public void AntidotesSaveCoralsUntilTwentyWin()
    {
        Scene(4);
        // The scene starts paused. After one second of play the first bubble has risen to about y
        // = -4.
        Play("send PauseMenu Resume", "wait 1");
        Assert.InRange(GameObject.Find("Burbuja1(Clone)").transform.position.y, -4.1f, -3.9f);
        // Ids cycle 1, 2, 3, 1…, as i % 3 + 1. The counter starts at 10 and each save adds one, so
        // ten saves reach the twenty that wins.
        for (int i = 0; i < 10; i++)
        {
            int id = i % 3 + 1;
            Play($"touch Antidoto{id} Burbuja{id}(Clone)", "wait 0.02", $"send Antidoto{id} OnMouseUp", "wait 2");
        }
        Assert.Equal("¡Ganaste!", Shown("GanastePerdiste"));
        Assert.True(GM.levels[0]);
        Assert.Matches("\"rama\":1,\"completado\":true,\"tiempo\":19\\.\\d+,\"username\":\"ana\"", Posted("/nivel"));
    }

    [Fact]
    public void AntidoteSavesOnceAndOnlyOnABubbleOfItsId()
    {
        Scene(4);
        // A wrong-id antidote, and a release after leaving the bubble, both save nothing. The
        // label keeps its starting "X10" until the first save rewrites it as "X 11".
        Play("touch Antidoto2 Burbuja1(Clone)", "wait 0.02", "send Antidoto2 OnMouseUp", "wait 0.02");
        Play("touch Antidoto1 Burbuja1(Clone)", "wait 0.02", "leave Antidoto1 Burbuja1(Clone)", "send Antidoto1 OnMouseUp");
        Assert.Equal("X10", Shown("Corales"));
        Assert.NotNull(GameObject.Find("Burbuja1(Clone)"));
        Play("touch Antidoto1 Burbuja1(Clone)", "wait 0.02", "send Antidoto1 OnMouseUp", "wait 0.02");
        Assert.Equal("X 11", Shown("Corales"));
        Assert.Null(GameObject.Find("Burbuja1(Clone)"));
        // A press and release with no bubble touched adds no coral.
        Play("send Antidoto1 OnMouseDown", "send Antidoto1 OnMouseUp", "wait 0.02");
        Assert.Equal("X 11", Shown("Corales"));
        Assert.Equal(11, GameObject.FindGameObjectsWithTag("Coral").Length);
    }

    [Fact]
    public void BubblesKillingEveryCoralLose()
    {
        Scene(4);
        GameObject bubble = GameObject.Find("Burbuja1(Clone)");
        foreach (GameObject coral in GameObject.FindGameObjectsWithTag("Coral"))
            Host.Touch(bubble, coral);
        Play("wait 0.04");
        Assert.Equal("Perdiste >:c", Shown("GanastePerdiste"));
        Assert.Contains("\"rama\":1,\"completado\":false", Posted("/nivel"));
    }

    // Drops a gate on a box; then it springs back and leaves the box.
    static void Place(string gate, string box)
    {
        Play($"touch {gate} {box}", "wait 0.02", $"send {gate} OnMouseUp", $"leave {gate} {box}");
    }

    [Fact]
    public void GatesOnTheRightBoxesWinAndAWrongOneFails()
    {
        Scene(6);
        Place("AND", "Caja1");
        Place("OR", "Caja3");
        Place("NOT", "Caja2");
        // AND is dropped on Caja3 but leaves before release, so Caja3 keeps its OR sprite.
        Play("touch AND Caja3", "wait 0.02", "leave AND Caja3", "send AND OnMouseUp");
        Assert.Equal("OR", GameObject.Find("Caja3").GetComponent<SpriteRenderer>().sprite.name);
        // AND, NOT, OR in boxes one to three is judged wrong and posted as a lost branch 2. The
        // result text is gone 3 s later.
        Play("send LogicGateManager evaluate", "wait 0.1");
        Assert.Equal("Incorrecto", Shown("Evaluacion"));
        Assert.Contains("\"rama\":2,\"completado\":false", Posted("/nivel"));
        Play("wait 3");
        Assert.Null(GameObject.Find("Evaluacion"));

        // With AND left on Caja1, OR on Caja2 and NOT on Caja3 win.
        Place("OR", "Caja2");
        Place("NOT", "Caja3");
        Play("send LogicGateManager evaluate");
        Assert.Equal("¡Ganaste!", Shown("GanastePerdiste"));
        Assert.True(GM.levels[1]);
        Assert.Contains("\"rama\":2,\"completado\":true", Posted("/nivel"));
    }

    // Drops the sliding part with Space, then it lands on what is named.
    static void Drop(int part, string on)
    {
        Play("key Space", "wait 0.1", $"touch Pieza{part}(Clone) {on}", "wait 0.1");
    }

    [Fact]
    public void TowerOfFiveLandingsWins()
    {
        // After half a second of play the sliding part has moved past x = -4.
        Scene(8);
        Play("send PauseMenu Resume", "wait 0.5");
        float x = GameObject.Find("Pieza1(Clone)").transform.position.x;
        Assert.True(x > -4);
        Drop(1, "Base");
        Assert.True(GameObject.Find("Pieza1(Clone)").transform.position.y < 0);
        for (int part = 2; part <= 5; part++)
            Drop(part, $"Pieza{part - 1}(Clone)");
        Assert.Equal("Puntuación: 2000", Shown("GanastePerdiste"));
        Assert.True(GM.levels[2]);
        Assert.Contains("\"rama\":3,\"completado\":true", Posted("/nivel"));
    }

    [Fact]
    public void FallenPartsCostPointsDownToZeroAndScoresUpTo1700Lose()
    {
        Scene(8);
        Play("send PauseMenu Resume");
        // A part that falls to FinalDestiny costs points, but the score stops at 0, shown as
        // "Puntuación0".
        Drop(1, "FinalDestiny");
        Assert.Equal("Puntuación0", Shown("Puntuacion"));
        Drop(2, "Base");
        for (int part = 3; part <= 4; part++)
            Drop(part, $"Pieza{part - 1}(Clone)");
        Drop(5, "FinalDestiny");
        // Three landings and two falls end at 1050, which loses.
        Assert.Equal("Puntuación: 1050", Shown("GanastePerdiste"));
        Assert.False(GM.levels[2]);
        Assert.Contains("\"rama\":3,\"completado\":false", Posted("/nivel"));
    }

    [Fact]
    public void RightSumsBuildTheBridgeAndTextIsIgnored()
    {
        Scene(10);
        // Text in the answer field builds nothing.
        Play("type Respuesta abc", "send PauseMenu Resume", "wait 0.1");
        Assert.Null(GameObject.Find("PiezaPuente(Clone)"));
        for (int round = 0; round < 4; round++)
        {
            // Sums the terms shown, so "3 + 4" gives 7. Typing 0 then clears the answer, and 9.9 s
            // later the next round starts.
            int sum = Shown("Operacion").Split(" + ").Sum(int.Parse);
            Play("type Respuesta " + sum, "wait 0.1", "type Respuesta 0", "wait 9.9");
        }
        // All four pieces share one name, so they are read from Host.objects rather than with
        // Find.
        GameObject[] pieces = Host.objects.Where(o => o.name == "PiezaPuente(Clone)").ToArray();
        Assert.Equal(4, pieces.Length);
        Assert.Equal("Puente4", pieces[3].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("¡Ganaste!", Shown("GanastePerdiste"));
        Assert.True(GM.levels[3]);
        Assert.Contains("\"rama\":4,\"completado\":true", Posted("/nivel"));
    }

    [Fact]
    public void GameIsCompleteOnlyWithAllFourLevels()
    {
        // One false level keeps the game incomplete; only all four true complete it.
        GM.levels = new[] { true, true, false, true };
        GM.checkCompleteGame();
        Assert.False(GM.completeGame);
        GM.levels[2] = true;
        GM.checkCompleteGame();
        Assert.True(GM.completeGame);
    }

    [Fact]
    public void SurveyOpensAfterCompletionAndPostsTheChosenBranch()
    {
        GM.character_id = 1;
        Scene(2);
        // Before completion the player's touch opens no survey.
        Play("touch Astronauta(Clone) Encuesta");
        Assert.Null(GameObject.Find("EncuestaUI"));
        GM.completeGame = true;
        Play("leave Astronauta(Clone) Encuesta", "touch Astronauta(Clone) Encuesta");
        // The Ingenieria toggle gives ramapreferida 3, and /player carries ing as the only true
        // branch.
        Play("toggle Ingenieria on", "wait 0.02", "send LevelManager sendSTEMInfo");
        Assert.Equal(3, GM.ramapreferida);
        Assert.Contains("\"ciencia\":false,\"tec\":false,\"ing\":true,\"mat\":false", Posted("/player"));
    }

    [Fact]
    public void UnreachableServerIsLoggedAndTheGameGoesOn()
    {
        // Nothing is expected to answer on port 9. The failed post shows up as an "Error: " line
        // in the log, the same prefix Debug.LogError adds, while the level still shows its result.
        GM.url = "http://127.0.0.1:9";
        Scene(6);
        Play("send LogicGateManager evaluate", "wait 0.1");
        Assert.Contains(log, line => line.StartsWith("Error: "));
        Assert.Equal("Incorrecto", Shown("Evaluacion"));
    }
}
