/*
 * Tests drive the game from the outside. Each one boots the scenes, advances frames through Host
 * and feeds text commands (wait, click, press) to Program.Run, then checks the text screen from
 * Host.Screen and the controllers that Host.Find looks up by object name. Engine state is global,
 * so tests run one at a time and each begins by booting again. StartGame brings the Game scene up
 * to its start prompt and can swap in the test's own stages first. Other helpers read the grid's
 * private reveal list and the sprite drawn on top of a tile.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Each access looks the object up again, so after a scene reload these follow the new scene's
    /// objects; the retry test relies on this when it counts the new grid.
    /// </summary>
    static GridController Grid { get { return Host.Find<GridController>("gridController"); } }
    static LevelController Level { get { return Host.Find<LevelController>("levelController"); } }
    static PlayerController Player { get { return Host.Find<PlayerController>("player"); } }
    static CSSceneLoader Loader { get { return Host.Find<CSSceneLoader>("sceneLoader"); } }
    /// <summary>
    /// Cast walks the two-dimensional array, so every tile appears once.
    /// </summary>
    static IEnumerable<GridSection> Sections { get { return Grid.GridSections.Cast<GridSection>(); } }
    /// <summary>
    /// Single throws unless the grid holds exactly one exit.
    /// </summary>
    static GridSection Exit { get { return Sections.Single(s => s.GridSectionType == GridSectionType.Exit); } }

    /// <summary>
    /// A command that fails returns a message instead of "", which fails the test at once; the
    /// screen is taken only after the last command.
    /// </summary>
    static string Run(params string[] commands)
    {
        foreach (string command in commands)
            Assert.Equal("", Program.Run(command));
        return Host.Screen();
    }

    /// <summary>
    /// The Game scene as the example builds it, with the test's stages when given, up to its start
    /// prompt; play clicks it.
    /// </summary>
    static void StartGame(bool play, params StageDetails[] stages)
    {
        Scenes.Boot();
        SceneManager.LoadScene("Game");
        // The zero-length frame applies the pending load, so the Level object exists for the Set
        // below.
        Host.Frame(0f);
        // The stages are replaced before any time passes, and the tests below rely on the grid
        // then being built from them, as in size 7 giving 49 tiles.
        if (stages.Length > 0)
            Host.Set(Level, "stages", stages.ToList());
        // Five seconds covers the fade and countdown, so the start prompt is listed among the
        // buttons before play is clicked.
        Assert.Contains("buttons: startLevelButton", Run("wait 5"));
        if (play)
            Run("click startLevelButton");
    }

    static List<GridSection> Revealed()
    {
        // Read through reflection because the field is private; every call fetches it again from
        // the current grid.
        return (List<GridSection>)typeof(GridController).GetField("revealedSections", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Grid);
    }

    static SpriteRenderer Shown(GridSection section)
    {
        // The casts truncate, so this expects tiles to sit at whole-number positions.
        return Host.TopRenderer((int)section.transform.position.x, (int)section.transform.position.y);
    }

    /// <summary>
    /// A row without the exit, and the player put on its first tile with ten moves.
    /// </summary>
    static int PutPlayerOnRowWithoutExit()
    {
        // Row 1 is taken when the exit is on row 0, and row 0 otherwise, so walking right from x =
        // 0 never reaches the exit.
        int y = Exit.GridIndex.y == 0 ? 1 : 0;
        Player.SetupPlayer(Level, Grid.GridSections[0, y], 10);
        return y;
    }

    [Fact]
    public void ExampleShowsTheMenuPlaysIntoTheGameAndQuits()
    {
        Scenes.Boot();
        Assert.Contains("buttons: playButton quitButton", Run("wait 1"));
        // The menu has no start button, so the click gives an error reply instead of "", which is
        // why Program.Run is called directly here.
        Assert.StartsWith("no active button startLevelButton", Program.Run("click startLevelButton"));
        Assert.StartsWith("[Game]", Run("click playButton", "wait 3"));
        // Booting again brings back the menu so that quit can be clicked.
        Scenes.Boot();
        Run("click quitButton");
        Assert.False(Host.Running);
    }

    [Fact]
    public void GenerateGridLinksEveryTileBothWaysAndPutsTheStartAwayFromTheOneExit()
    {
        // With nothing placed, only the exit and the start are set, so 49 - 2 = 47 tiles stay
        // empty.
        StartGame(false, Scenes.Stage(7, 10, 0, 0f));
        Assert.Equal(49, Sections.Distinct().Count());
        foreach (GridSection section in Sections)
        {
            Neighbours neighbours = section.Neighbours;
            // Only column 6 lacks a right neighbour and only row 6 a down neighbour; the ?? below
            // lets those edge tiles pass the back-link check.
            Assert.Equal(section.GridIndex.x == 6, neighbours.rightNeighbour == null);
            Assert.Equal(section.GridIndex.y == 6, neighbours.downNeighbour == null);
            Assert.Same(section, neighbours.rightNeighbour?.Neighbours.leftNeighbour ?? section);
            Assert.Same(section, neighbours.downNeighbour?.Neighbours.upNeighbour ?? section);
        }
        Vector2Int start = Grid.PlayerStartSection.GridIndex;
        // The start must be at least three tiles from the exit on one axis or both.
        Assert.True(Mathf.Abs(start.x - Exit.GridIndex.x) >= 3 || Mathf.Abs(start.y - Exit.GridIndex.y) >= 3);
        Assert.Equal(47, Sections.Count(s => s.GridSectionType == GridSectionType.Empty));
    }

    [Theory]
    [InlineData(7, new[] { 2, 2, 2, 2, 2, 2, 2 })]
    [InlineData(3, new[] { 2, 2, 2, 1, 0, 0, 0 })]
    public void GenerateGridPlacesEveryTryWithChanceOneOnlyOnFreeTiles(int size, int[] expected)
    {
        // The counts come out as blockers first, then the object types in the order listed below.
        StartGame(false, Scenes.Stage(size, 10, 2, 1f));
        GridObjectType[] order = { GridObjectType.Light, GridObjectType.Map, GridObjectType.Warp, GridObjectType.Boot, GridObjectType.Token, GridObjectType.BadToken };
        int[] placed = new[] { Sections.Count(s => s.GridSectionType == GridSectionType.Blocking) }
            .Concat(order.Select(type => Sections.Count(s => s.GridObjectType == type))).ToArray();
        // On a 3 × 3 grid the exit and start leave 7 free tiles, so 2 + 2 + 2 + 1 fills them, the
        // fourth type gets one and the rest find no room.
        Assert.Equal(expected, placed);
        Assert.Single(Sections, s => s.GridSectionType == GridSectionType.Exit);
        Assert.Single(Sections, s => s.GridSectionType == GridSectionType.PlayerStart);
    }

    [Fact]
    public void FogOfWarRevealsOnceInASquareCutAtTheEdgesAndWarpsToTheUnrevealed()
    {
        StartGame(false, Scenes.Stage(5, 10, 0, 0f));
        GridSection corner = Grid.GridSections[4, 4];
        // Radius 1 around corner [4,4] of a 5 × 5 grid is cut to x and y in 3..4, four tiles, and
        // the start is revealed as well.
        Grid.RevealInRadiusOfSection(corner, 1);
        corner.MarkAsDiscovered();
        List<GridSection> square = Sections.Where(s => s.GridIndex.x >= 3 && s.GridIndex.y >= 3).ToList();
        // Both lists are sorted by hash so they are compared as sets.
        Assert.Equal(square.Union(new[] { Grid.PlayerStartSection }).OrderBy(s => s.GetHashCode()), Revealed().OrderBy(s => s.GetHashCode()));
        Assert.All(Sections.Except(Revealed()), s => Assert.Equal("Fog", Shown(s).sprite.name));
        // Twenty draws check that a warp target is always an empty tile that is not yet revealed.
        for (int i = 0; i < 20; i++)
        {
            GridSection warp = Grid.RandomUnrevealedSectionForWarp();
            Assert.Equal(GridSectionType.Empty, warp.GridSectionType);
            Assert.DoesNotContain(warp, Revealed());
        }
        Grid.RevealAllTiles();
        // With nothing left unrevealed, the warp target falls back to the exit.
        Assert.Same(Exit, Grid.RandomUnrevealedSectionForWarp());
    }

    [Fact]
    public void ObjectsShowForTheCountdownThenFogAgainWithTheStartRevealed()
    {
        StartGame(false, Scenes.Stage(7, 10, 1, 1f));
        List<GridSection> assigned = Sections.Where(s => s.GridSectionType != GridSectionType.Empty).ToList();
        Grid.TemporaryShowAllObjects();
        // The start is left out because it stays revealed through the countdown.
        Assert.All(assigned.Where(s => s != Grid.PlayerStartSection), s => Assert.NotEqual("Fog", Shown(s).sprite.name));
        Assert.Equal("Exit", Shown(Exit).sprite.name);
        Grid.TurnOffTempShowObjects();
        Assert.All(assigned.Where(s => s != Grid.PlayerStartSection), s => Assert.Equal("Fog", Shown(s).sprite.name));
        // Turning the show off leaves only the start revealed.
        Assert.Equal(new[] { Grid.PlayerStartSection }, Revealed());
    }

    [Fact]
    public void EachObjectShowsTheSpriteAndColourOfItsType()
    {
        StartGame(false, Scenes.Stage(7, 10, 1, 1f));
        Grid.TemporaryShowAllObjects();
        foreach (GridSection section in Sections.Where(s => s.GridSectionType == GridSectionType.Object))
        {
            Assert.Equal(Grid.GridSectionInformation.GetSprite(section.GridObjectType), Shown(section).sprite);
            Assert.Equal(Grid.GridSectionInformation.GetSpriteColor(section.GridObjectType), Shown(section).color);
        }
    }

    [Fact]
    public void DebugButtonsRevealTheMiddleSquareTheObjectsAndExitThenEveryTile()
    {
        StartGame(true, Scenes.Stage(7, 10, 1, 1f));
        Run("click revealRadiusButton");
        // On a 7 × 7 grid the middle 5 × 5 square, x and y in 1..5, is 25 tiles.
        Assert.Equal(25, Revealed().Count(s => s.GridIndex.x >= 1 && s.GridIndex.x <= 5 && s.GridIndex.y >= 1 && s.GridIndex.y <= 5));
        Run("click revealAllObjectAndExitsButton");
        Assert.All(Sections.Where(s => s.GridSectionType == GridSectionType.Object || s.GridSectionType == GridSectionType.Exit),
            s => Assert.Contains(s, Revealed()));
        // Once every tile is revealed, no Fog is left anywhere on the screen.
        Assert.DoesNotContain("Fog", Run("click revealAllTilesButton"));
    }

    [Fact]
    public void LevelStartsAfterTheCountdownAndThePrompt()
    {
        Scenes.Boot();
        SceneManager.LoadScene("Game");
        // At 2.5 s the countdown timer is on screen and objects are still shown, so the exit is
        // not fogged yet.
        Assert.Contains("timerDisplayText=", Run("wait 2.5"));
        Assert.DoesNotContain("Fog", Shown(Exit).sprite.name);
        // By 5.5 s the prompt is up and the exit is fogged again, but play waits for the click.
        Assert.Contains("buttons: startLevelButton", Run("wait 3"));
        Assert.Equal("Fog", Shown(Exit).sprite.name);
        Assert.NotEqual(LevelController.LevelState.Playing, Level.CurrentLevelState);
        Assert.Contains("buttons: pauseButton", Run("click startLevelButton"));
        Assert.Equal(LevelController.LevelState.Playing, Level.CurrentLevelState);
    }

    [Fact]
    public void MovesCostOneAndTheEdgeOrABlockerStopsForFree()
    {
        StartGame(true, Scenes.Stage(5, 10, 0, 0f));
        int y = PutPlayerOnRowWithoutExit();
        // The player stands at x = 0, so moving left hits the edge and costs nothing.
        Run("press LeftArrow");
        Assert.Equal(10, Player.MovesLeft);
        Assert.Contains("playerMovesCounterDisplay=9", Run("press D"));
        Assert.Equal(1, Player.MovesUsed);
        Assert.Equal(Grid.GridSections[1, y].transform.position, Player.transform.position);
        // A blocker ahead stops the next move without spending a move.
        Grid.GridSections[2, y].SetSpecificTileType(GridSectionType.Blocking);
        Run("press RightArrow");
        Assert.Equal(9, Player.MovesLeft);
        Assert.Equal(Grid.GridSections[1, y].transform.position, Player.transform.position);
    }

    [Fact]
    public void PickupsScoreAndTakeTheirEffectAndAreUsedUp()
    {
        StartGame(true, Scenes.Stage(5, 10, 0, 0f));
        int y = PutPlayerOnRowWithoutExit();
        Grid.GridSections[1, y].SetSpecificTileType(GridObjectType.Token);
        Grid.GridSections[2, y].SetSpecificTileType(GridObjectType.BadToken);
        Grid.GridSections[3, y].SetSpecificTileType(GridObjectType.Boot);
        Grid.GridSections[4, y].SetSpecificTileType(GridObjectType.Light);
        // Each press moves one tile right and collects what lies there: the token gives 5 points,
        // the bad token takes 3 (5 to 2), and the pickup is cleared to an empty tile.
        Run("press D");
        Assert.Equal(5, Player.CurrentStagePoints);
        Assert.Equal(GridObjectType.None, Grid.GridSections[1, y].GridObjectType);
        Assert.Equal(GridSectionType.Empty, Grid.GridSections[1, y].GridSectionType);
        Run("press D");
        Assert.Equal(2, Player.CurrentStagePoints);
        Run("press D");
        // Three moves would leave 7, but the boot brings moves left back to 10.
        Assert.Equal(10, Player.MovesLeft);
        Run("press D");
        Assert.Equal(5, Player.CurrentStagePoints);
        // After the light, points go from 2 to 5, and every tile with x ≥ 3 within one row of the
        // player is revealed.
        Assert.Empty(Sections.Where(s => s.GridIndex.x >= 3 && System.Math.Abs(s.GridIndex.y - y) <= 1).Except(Revealed()));

        Grid.GridSections[0, y].SetSpecificTileType(GridObjectType.Map);
        // Setting the player onto a tile collects its object too, so the map reveals the exit.
        Player.SetupPlayer(Level, Grid.GridSections[0, y], 10);
        Assert.Contains(Exit, Revealed());
        Grid.GridSections[1, y].SetSpecificTileType(GridObjectType.Warp);
        Player.SetupPlayer(Level, Grid.GridSections[1, y], 10);
        Assert.NotEqual(Grid.GridSections[1, y].transform.position, Player.transform.position);
        // With every tile revealed, the warp below can only lead to the exit, which completes the
        // level.
        Grid.RevealAllTiles();
        Player.SetupPlayer(Level, Grid.GridSections[1, y], 10);
        Grid.GridSections[0, y].SetSpecificTileType(GridObjectType.Warp);
        Assert.Contains("levelComepletePointsThisLevelDisplayValue=8 Points", Run("press A"));
        Assert.Equal(Exit.transform.position, Player.transform.position);
    }

    [Fact]
    public void ReachingTheExitShowsTheResultsAndContinueCarriesThePointsIntoTheNextStage()
    {
        StartGame(true, Scenes.Stage(5, 10, 0, 0f), Scenes.Stage(7, 10, 0, 0f));
        // An exit on the top row has no up neighbour, so the tile below is used instead; the key
        // then points back toward the exit.
        GridSection next = Exit.Neighbours.upNeighbour ?? Exit.Neighbours.downNeighbour;
        string key = next == Exit.Neighbours.upNeighbour ? "DownArrow" : "UpArrow";
        next.SetSpecificTileType(GridObjectType.Token);
        Player.SetupPlayer(Level, next, 10);
        // Half a second passes before the one move, so the results show 0.5 s, one move used and
        // nine left.
        string screen = Run("wait 0.5", "press " + key);
        Assert.NotEqual(LevelController.LevelState.Playing, Level.CurrentLevelState);
        foreach (string shown in new[] { "TotalPointsDisplayValue=5 Points", "PointsThisLevelDisplayValue=5 Points",
            "MovesUsedDisplayValue=1 Moves", "MovesLeftDisplayValue=9 Moves", "TimeSpentDisplayValue=0.5" })
            Assert.Contains("levelComeplete" + shown, screen);
        // Continue loads the second stage, size 7, and keeps the 5 points in TotalPoints.
        Run("click levelCompleteContinueButton", "wait 6");
        Assert.Equal(49, Sections.Count());
        Assert.Equal(5, PlayerPrefs.GetInt("TotalPoints"));
    }

    [Fact]
    public void RunningOutOfMovesShowsTheScoreAndRetryStartsOver()
    {
        Scenes.Boot();
        // These saved values are set before the Game scene loads, so the level starts at stage
        // index 1, the 7 × 7 one.
        PlayerPrefs.SetInt("TotalPoints", 7);
        PlayerPrefs.SetInt("CurrentStage", 1);
        Host.Frame(0f);
        SceneManager.LoadScene("Game");
        Host.Frame(0f);
        // Each stage allows one move, so a single step ends the game.
        Host.Set(Level, "stages", new List<StageDetails> { Scenes.Stage(5, 1, 0, 0f), Scenes.Stage(7, 1, 0, 0f) });
        Run("wait 5", "click startLevelButton");
        Assert.Equal(49, Sections.Count());
        GridSection start = Grid.PlayerStartSection;
        string key = start.Neighbours.upNeighbour != null ? "UpArrow" : "DownArrow";
        // The final score is the saved 7, since the step collects nothing.
        Assert.Contains("gameOverFinalScoreText=7", Run("press " + key));
        Run("click gameOverRetryButton", "wait 6");
        // Retry starts over at the first stage (5 × 5 = 25 tiles) with the points reset to 0.
        Assert.Equal(25, Sections.Count());
        Assert.Equal(0, PlayerPrefs.GetInt("TotalPoints"));
    }

    [Fact]
    public void PauseStopsTimeAndKeysResumeBringsPlayBackAndTheMenuIsReached()
    {
        // No stages are given, so the example's own stages are used.
        StartGame(true);
        Assert.Contains("buttons: pauseResumeButton pauseReturnToMenuButton", Run("click pauseButton"));
        // While paused, time scale is 0, the keys are ignored and the level timer stays at 0.
        Run("wait 1", "press UpArrow", "press DownArrow");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0, Player.MovesUsed);
        Assert.Equal(0f, Host.Find<LevelTimer>("levelTimer").LevelRunTime);
        string screen = Run("click pauseResumeButton");
        Assert.Contains("playerMovesCounterDisplay=", screen);
        Assert.Contains("buttons: pauseButton", screen);
        Assert.Equal(1f, Time.timeScale);
        Run("click pauseButton");
        // Returning to the menu shows the loading text within 0.5 s and reaches the menu by 1.5 s.
        Assert.Contains("loadingTextBox=", Run("click pauseReturnToMenuButton", "wait 0.5"));
        Assert.StartsWith("[MainMenu]", Run("wait 1"));
    }

    [Fact]
    public void ASceneWaitingForReadyStaysBlackAndPausedUntilSceneReady()
    {
        Scenes.Boot();
        SceneManager.LoadScene("Game");
        Host.Frame(0f);
        // With the level and player gone, nothing calls SceneReady, so the screen stays black and
        // time stays paused.
        Object.Destroy(Level.gameObject);
        Object.Destroy(Player.gameObject);
        Assert.Contains("imgToFade alpha=1.00", Run("wait 4"));
        Assert.False(Loader.FadeComplete);
        Assert.Equal(0f, Time.timeScale);
        Loader.SceneReady();
        // After SceneReady, the fade-in takes about a second before time scale returns to 1.
        Run("wait 1.05");
        Assert.True(Loader.FadeComplete);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EverySceneFadesInWithTimePausedAndPlayFadesOutFirst()
    {
        Scenes.Boot();
        // The menu fades in over about a second, so at 0.5 s the overlay is half transparent and
        // time is still paused.
        Assert.Contains("imgToFade alpha=0.50", Run("wait 0.5"));
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("imgToFade", Run("wait 0.6"));
        Assert.Equal(1f, Time.timeScale);
        // Play fades out first, so half a second later the menu is still showing under a half-dark
        // overlay.
        Assert.Contains("imgToFade alpha=0.5", Run("click playButton", "wait 0.5"));
        Assert.StartsWith("[MainMenu]", Host.Screen());
    }

    [Fact]
    public void OneMusicObjectIsKeptAcrossScenes()
    {
        Scenes.Boot();
        GameObject music = GameObject.FindGameObjectsWithTag("Music").Single();
        foreach (string scene in new[] { "Game", "MainMenu" })
        {
            SceneManager.LoadScene(scene);
            Host.Frame(0f);
        }
        // The same Music object survives both loads and is not duplicated when the menu loads
        // again.
        Assert.Same(music, GameObject.FindGameObjectsWithTag("Music").Single());
    }
}
