// Plays the Unity editor's part: the build list and each scene's objects, wired as scene data would be.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Clears the engine, registers the build list and loads MainMenu.
    /// </summary>
    public static void Boot()
    {
        Host.Reset();
        Host.AddScene("MainMenu", MainMenu);
        Host.AddScene("Game", Game);
        SceneManager.LoadScene(0);
        Host.Frame(0f);
    }

    public static void MainMenu()
    {
        CSSceneLoader sceneLoader = SceneLoader(false);
        Music();
        Make<Button>("playButton", null).onClick.AddListener(() => sceneLoader.SimpleFadeScene("Game"));
        Make<Button>("quitButton", null).onClick.AddListener(sceneLoader.QuitGame);
    }

    public static void Game()
    {
        CSSceneLoader sceneLoader = SceneLoader(true);
        Music();

        GridController gridController = Make<GridController>("gridController", null);
        GameObject prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);
        GridSection gridSection = Make<GridSection>("gridSectionPrefab", prefabs.transform);
        Wire(gridSection, Renderer("tileRenderer", gridSection, "Empty", 0), Renderer("objectRenderer", gridSection, null, 1),
            Renderer("fogRenderer", gridSection, "Fog", 2));
        Host.Set(gridSection, "emptySprite", new Sprite("Empty"));
        Host.Set(gridSection, "exitSprite", new Sprite("Exit"));
        Host.Set(gridSection, "playerStartSprite", new Sprite("PlayerStart"));
        Host.Set(gridSection, "blockingSprite", new Sprite("Blocking"));
        GridObjectsInformation information = ScriptableObject.CreateInstance<GridObjectsInformation>();
        information.name = "gridSectionInformation";
        Stats(information.LightObject, "Light", Color.yellow, 1);
        Stats(information.MapObject, "Map", Color.cyan, 1);
        Stats(information.TokenObject, "Token", Color.green, 5);
        Stats(information.BootObject, "Boot", Color.blue, 2);
        Stats(information.WarpObject, "Warp", Color.white, 1);
        Stats(information.BadTokenObject, "BadToken", Color.red, 3);
        Wire(gridController, information, gridSection.gameObject, new GameObject("gridParent").transform);

        PlayerController player = Make<PlayerController>("player", null);
        Renderer("playerRenderer", player, "Player", 3);
        LevelController levelController = Make<LevelController>("levelController", null);
        Wire(levelController, sceneLoader, gridController, UserInterface(), player, Make<LevelTimer>("levelTimer", null));
        Host.Set(levelController, "stages", new List<StageDetails> { Stage(5, 12, 2, 0.5f), Stage(7, 16, 3, 0.5f), Stage(9, 20, 4, 0.6f) });
    }

    /// <summary>
    /// Each panel is the parent of its own buttons and texts; the gameplay UI and the countdown start
    /// hidden.
    /// </summary>
    static UserInterface UserInterface()
    {
        UserInterface userInterface = Make<UserInterface>("userInterface", null);
        Transform baseUserInterface = Make<Transform>("baseUserInterface", userInterface);
        Transform gameplayDisplay = Make<Transform>("gameplayDisplay", userInterface);
        gameplayDisplay.gameObject.SetActive(false);
        Transform startLevelDisplay = Make<Transform>("startLevelDisplay", userInterface);
        Transform levelCompleteDisplay = Make<Transform>("levelCompleteDisplay", userInterface);
        Transform gameOverDisplay = Make<Transform>("gameOverDisplay", userInterface);
        Transform pauseMenuDisplay = Make<Transform>("pauseMenuDisplay", userInterface);
        Transform showObjectsTimerDisplay = Make<Transform>("showObjectsTimerDisplay", userInterface);
        showObjectsTimerDisplay.gameObject.SetActive(false);
        Wire(userInterface, baseUserInterface.gameObject, gameplayDisplay.gameObject, startLevelDisplay.gameObject,
            levelCompleteDisplay.gameObject, gameOverDisplay.gameObject, pauseMenuDisplay.gameObject, showObjectsTimerDisplay.gameObject,
            Make<TMP_Text>("playerMovesCounterDisplay", baseUserInterface),
            Make<Button>("pauseButton", gameplayDisplay),
            Make<Button>("revealAllTilesButton", gameplayDisplay),
            Make<Button>("revealAllObjectAndExitsButton", gameplayDisplay),
            Make<Button>("revealRadiusButton", gameplayDisplay),
            Make<Button>("startLevelButton", startLevelDisplay),
            Make<Button>("levelCompleteContinueButton", levelCompleteDisplay),
            Make<TMP_Text>("levelComepleteTotalPointsDisplayValue", levelCompleteDisplay),
            Make<TMP_Text>("levelComepletePointsThisLevelDisplayValue", levelCompleteDisplay),
            Make<TMP_Text>("levelComepleteMovesUsedDisplayValue", levelCompleteDisplay),
            Make<TMP_Text>("levelComepleteMovesLeftDisplayValue", levelCompleteDisplay),
            Make<TMP_Text>("levelComepleteTimeSpentDisplayValue", levelCompleteDisplay),
            Make<Button>("gameOverRetryButton", gameOverDisplay),
            Make<TMP_Text>("gameOverFinalScoreText", gameOverDisplay),
            Make<Button>("pauseResumeButton", pauseMenuDisplay),
            Make<Button>("pauseReturnToMenuButton", pauseMenuDisplay),
            Make<TMP_Text>("timerDisplayText", showObjectsTimerDisplay));
        return userInterface;
    }

    static CSSceneLoader SceneLoader(bool waitForSceneReady)
    {
        CSSceneLoader sceneLoader = Make<CSSceneLoader>("sceneLoader", null);
        Image imgToFade = Make<Image>("imgToFade", sceneLoader);
        TMP_Text loadingTextBox = Make<TMP_Text>("loadingTextBox", sceneLoader);
        loadingTextBox.text = "Loading...";
        Wire(sceneLoader, imgToFade, loadingTextBox);
        Host.Set(sceneLoader, "imageGameObject", imgToFade.gameObject);
        Host.Set(sceneLoader, "fadeAnimCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
        Host.Set(sceneLoader, "waitForSceneReady", waitForSceneReady);
        return sceneLoader;
    }

    static void Music()
    {
        DontDestroy music = Make<DontDestroy>("Music", null);
        music.gameObject.tag = "Music";
    }

    /// <summary>
    /// A stage as the inspector would hold it; every blocker and object type gets the same most and
    /// chance.
    /// </summary>
    public static StageDetails Stage(int size, int moves, int most, float chance)
    {
        StageDetails stage = new StageDetails();
        Host.Set(stage, "gridSize", new Vector2Int(size, size));
        Host.Set(stage, "moves", moves);
        foreach (string item in new[] { "Blockers", "Lights", "Maps", "Warps", "Boots", "Tokens", "BadTokens" })
        {
            Host.Set(stage, "max" + item, most);
            Host.Set(stage, char.ToLower(item[0]) + item.Substring(1) + "Chance", chance);
        }
        return stage;
    }

    static void Stats(GridObjectStats stats, string type, Color color, int points)
    {
        Host.Set(stats, "objectSprite", new Sprite(type));
        Host.Set(stats, "objectColor", color);
        Host.Set(stats, "pointsWorth", points);
    }

    static SpriteRenderer Renderer(string name, Component parent, string sprite, int sortingOrder)
    {
        SpriteRenderer renderer = Make<SpriteRenderer>(name, parent);
        renderer.sprite = sprite == null ? null : new Sprite(sprite);
        renderer.sortingOrder = sortingOrder;
        return renderer;
    }

    /// <summary>
    /// A new GameObject of that name under the parent, with the component T; a Transform is its own.
    /// </summary>
    static T Make<T>(string name, Component parent) where T : Component, new()
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent == null ? null : parent.transform;
        return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Each object goes into the field named after it, as the editor's references do.
    /// </summary>
    static void Wire(object target, params Object[] values)
    {
        foreach (Object value in values)
            Host.Set(target, value.name, value);
    }
}
