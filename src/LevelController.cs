using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs one stage: builds its grid from the save, shows the objects for a while, then plays until the
/// exit is reached or the moves run out.
/// </summary>
public class LevelController : MonoBehaviour
{
    public enum LevelState
    {
        Starting, Playing, Paused, Finished
    }

    [SerializeField]
    protected CSSceneLoader sceneLoader;
    public CSSceneLoader SceneLoader
    {
        get { return sceneLoader; }
    }
    [SerializeField]
    protected GridController gridController;
    public GridController GridController
    {
        get { return gridController; }
    }
    [SerializeField]
    protected UserInterface userInterface;
    [SerializeField]
    protected PlayerController player;
    [SerializeField]
    protected LevelTimer levelTimer;

    /// <summary>
    /// Past the last stage, the last one repeats.
    /// </summary>
    [SerializeField]
    protected List<StageDetails> stages = new List<StageDetails>();
    [SerializeField]
    protected float showObjectsSeconds = 3f;

    protected LevelState currentLevelState = LevelState.Starting;
    public LevelState CurrentLevelState
    {
        get { return currentLevelState; }
    }
    protected PlayerSaveDetails playerSaveDetails = new PlayerSaveDetails();

    void Start()
    {
        playerSaveDetails.LoadDetails();
        userInterface.SetupUserInterface(this);
        int stageIndex = playerSaveDetails.CurrentStage;
        if (stageIndex > stages.Count - 1)
            stageIndex = stages.Count - 1;
        StageDetails stage = stages[stageIndex];
        gridController.GenerateGrid(stage);
        player.SetupPlayer(this, gridController.PlayerStartSection, stage.Moves);
        userInterface.UpdateMovesCounterDisplay(player.MovesLeft);
        StartCoroutine(ShowObjects());
    }

    /// <summary>
    /// Waits out the frame in which the scene started, since the loader's own Start clears its
    /// ready flag, then shows the objects once the fade is complete.
    /// </summary>
    protected IEnumerator ShowObjects()
    {
        yield return null;
        sceneLoader.SceneReady();
        while (!sceneLoader.FadeComplete)
            yield return null;
        gridController.TemporaryShowAllObjects();
        userInterface.ActivateShowingObjectsDisplay(true);
        float timer = showObjectsSeconds;
        while (timer > 0f)
        {
            userInterface.UpdateShowingObjectsTimerDisplay(timer);
            yield return null;
            timer -= Time.deltaTime;
        }
        gridController.TurnOffTempShowObjects();
        userInterface.ActivateShowingObjectsDisplay(false);
        userInterface.ShowStartLevelDisplay();
    }

    public void StartLevel()
    {
        currentLevelState = LevelState.Playing;
        levelTimer.StartTimer();
    }

    /// <summary>
    /// The exit ends the level first; only then does running out of moves end the game.
    /// </summary>
    public void PlayerMoved(GridSection section)
    {
        userInterface.UpdateMovesCounterDisplay(player.MovesLeft);
        if (section.GridSectionType == GridSectionType.Exit)
        {
            EndLevel();
            userInterface.ShowLevelCompleteDisplay(player, playerSaveDetails, levelTimer);
        }
        else if (player.MovesLeft <= 0)
        {
            EndLevel();
            userInterface.ShowGameOverDisplay(player, playerSaveDetails);
        }
    }

    protected void EndLevel()
    {
        currentLevelState = LevelState.Finished;
        levelTimer.StopTimer();
    }

    public void PauseGame(bool shouldPause)
    {
        if (shouldPause)
        {
            currentLevelState = LevelState.Paused;
            Time.timeScale = 0f;
        }
        else
        {
            currentLevelState = LevelState.Playing;
            Time.timeScale = 1f;
        }
    }

    #region Save
    public void MoveToNextLevel()
    {
        playerSaveDetails.SaveDetails(playerSaveDetails.TotalPoints + player.CurrentStagePoints, playerSaveDetails.CurrentStage + 1);
        sceneLoader.ReloadScene();
    }

    public void ResetGame()
    {
        playerSaveDetails.SaveDetails(0, 0);
        sceneLoader.ReloadScene();
    }
    #endregion
}
