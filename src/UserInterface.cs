/*
 * Drives the level's on-screen interface: the moves counter, the start, level-complete, game-over
 * and pause panels, a countdown shown while objects are displayed, and testing buttons that reveal
 * grid tiles. SetupUserInterface must run first: it stores the LevelController and the scene
 * loader, wires each button to a handler and hides every overlay panel. Other code then calls the
 * Show, Update and Activate methods to swap panels. Most Show methods hide the base and gameplay
 * UI, and resume brings them back. The button handlers call back into the LevelController, the
 * scene loader or the grid controller stored during setup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UserInterface : MonoBehaviour
{
    /// <summary>
    /// Optional, because UpdateMovesCounterDisplay skips the update when it is unassigned.
    /// </summary>
    [SerializeField] protected TMP_Text playerMovesCounterDisplay;

    /// Start Level Display
    [Header("Start Level Display")]
    [SerializeField] protected GameObject startLevelDisplay;
    [SerializeField] protected Button startLevelButton;
    /// Start Level Display

    /// Level Complete Display
    [Header("Level Complete Display")]
    [SerializeField] protected GameObject levelCompleteDisplay;
    [SerializeField] protected Button levelCompleteContinueButton;

    /// <summary>
    /// These five fields are set to zero placeholders in SetupLevelCompleteDisplay and filled in by
    /// ShowLevelCompleteDisplay.
    /// </summary>
    [SerializeField] protected TMP_Text levelComepleteTotalPointsDisplayValue;
    [SerializeField] protected TMP_Text levelComepletePointsThisLevelDisplayValue;
    [SerializeField] protected TMP_Text levelComepleteMovesUsedDisplayValue;
    [SerializeField] protected TMP_Text levelComepleteMovesLeftDisplayValue;
    [SerializeField] protected TMP_Text levelComepleteTimeSpentDisplayValue;
    /// Level Complete Display

    /// Game Over Display
    [Header("Game Over Display")]
    [SerializeField] protected GameObject gameOverDisplay;
    [SerializeField] protected Button gameOverRetryButton;

    [SerializeField] protected TMP_Text gameOverFinalScoreText;
    /// Game Over Display

    /// Pause Menu
    [Header("Pause Menu")]
    [SerializeField] protected GameObject pauseMenuDisplay; 
    [SerializeField] protected Button pauseButton; 
    [SerializeField] protected Button pauseResumeButton;
    [SerializeField] protected Button pauseReturnToMenuButton; 
    /// Pause Menu

    [Header("Base Gameplay UI")]
    [SerializeField] protected GameObject gameplayDisplay;
    /// Base User Interface- The Top Part
    [SerializeField] protected GameObject baseUserInterface;

    /// AnimationUI
    [Header("AnimationUI")]
    [SerializeField] protected GameObject showObjectsTimerDisplay;
    [SerializeField] protected TMP_Text timerDisplayText;

    /// Controllers
    protected LevelController levelController;
    /// <summary>
    /// Set only by SetupUserInterface, so no button handler can run correctly before setup.
    /// </summary>
    protected CSSceneLoader sceneLoader;

    /// TESTING
    [Header("Testing")]
    [SerializeField] protected Button revealAllTilesButton;
    [SerializeField] protected Button revealAllObjectAndExitsButton;
    [SerializeField] protected Button revealRadiusButton;
    /// <summary>
    /// Stays null unless revealAllTilesButton is assigned, and the debug handlers check for that.
    /// </summary>
    protected GridController gridController;

    public void SetupUserInterface(LevelController lController) 
    {
        // Must be stored before the setup calls below, because SetupDebugOptions reads
        // levelController.GridController.
        levelController = lController;
        // Kept for PauseReturnToMenu, which changes scene through it.
        sceneLoader = levelController.SceneLoader;

        SetupBaseUserInterface();
        SetupGameplayUserInterface();
        SetupStartLevelDisplay();
        SetupLevelCompleteDisplay();
        SetupGameOverDisplay();
        SetupPauseDisplay();
        SetupDebugOptions();
    }


    #region Main HUD
    //---------------------------------
    // Main HUD
    //---------------------------------
    public void UpdateMovesCounterDisplay(int movesLeftCount) 
    { 
        // Unity's bool conversion is false for a missing or destroyed component, so an unassigned
        // counter is ignored.
        if (playerMovesCounterDisplay)
        {
            playerMovesCounterDisplay.text = movesLeftCount.ToString();
        }       
    }

    /// <summary>
    /// Shown at setup. Hidden by the level-complete, game-over and pause panels, and shown again on
    /// resume.
    /// </summary>
    protected void SetupBaseUserInterface() { baseUserInterface.SetActive(true); }
    protected void ActivateBaseUserInterface(bool shouldActivate) {  baseUserInterface.SetActive(shouldActivate);  }

    /// <summary>
    /// Does nothing, so the gameplay display keeps its scene state until StartLevelButtonOnClick
    /// turns it on.
    /// </summary>
    protected void SetupGameplayUserInterface() {  }
    protected void ActivateGameplayUI(bool shouldActivate) {  gameplayDisplay.SetActive(shouldActivate);  }

    #endregion

    #region Start Level Display

    /// <summary>
    /// The listener is added only when both the panel and the button are assigned, and a missing
    /// button is not logged.
    /// </summary>
    protected void SetupStartLevelDisplay() 
    {
        if (startLevelDisplay)
        {
            if (startLevelButton) 
            {
                startLevelButton.onClick.AddListener(StartLevelButtonOnClick);
            }
        }
        else
        {
            Debug.LogError("Missing Start Level Display");
        }

        startLevelDisplay.SetActive(false);
    }

    public void ShowStartLevelDisplay() { startLevelDisplay.SetActive(true); }

    protected void StartLevelButtonOnClick() 
    {
        // The level is started before the start panel closes and the gameplay UI appears.
        levelController.StartLevel();
        startLevelDisplay.SetActive(false);
        ActivateGameplayUI(true);
    }
    #endregion

    #region Level Complete Display

    protected void SetupLevelCompleteDisplay() 
    {
        if (levelCompleteDisplay)
        {
            if (levelCompleteContinueButton)
            { 
                levelCompleteContinueButton.onClick.AddListener(LevelCompleteContinueButtonOnClick);
            }
        }
        else
        {
            Debug.LogError("Missing Level Complete Display");
        }

        // Placeholder text, so the panel shows zeros rather than scene text until
        // ShowLevelCompleteDisplay fills it.
        levelComepleteTotalPointsDisplayValue.text = "0 Points";
        levelComepletePointsThisLevelDisplayValue.text = "0 Points";
        levelComepleteMovesUsedDisplayValue.text = "0 Moves";
        levelComepleteMovesLeftDisplayValue.text = "0 Moves";
        levelComepleteTimeSpentDisplayValue.text = "0 Seconds";

        levelCompleteDisplay.SetActive(false);
    }

    /// <summary>
    /// Fills every value from the player and timer. For example, 120 saved points plus 35 stage
    /// points shows "155 Points", and a run time of 12.3456 shows "12.35 Seconds".
    /// </summary>
    public void ShowLevelCompleteDisplay(PlayerController playerController, PlayerSaveDetails playerSaveDetails, LevelTimer levelTimer) 
    {
        levelCompleteDisplay.SetActive(true);
        // The stage points are added only for display. playerSaveDetails.TotalPoints itself is not
        // changed here.
        int totalPoints = playerSaveDetails.TotalPoints + playerController.CurrentStagePoints;
        levelComepleteTotalPointsDisplayValue.text = totalPoints.ToString()+" Points";

        levelComepletePointsThisLevelDisplayValue.text = playerController.CurrentStagePoints.ToString() + " Points";
        levelComepleteMovesUsedDisplayValue.text = playerController.MovesUsed.ToString() + " Moves";
        levelComepleteMovesLeftDisplayValue.text = playerController.MovesLeft.ToString() + " Moves";

        levelComepleteTimeSpentDisplayValue.text = levelTimer.LevelRunTime.ToString("F2") + " Seconds";

        ActivateBaseUserInterface(false);
        ActivateGameplayUI(false);
    }

    /// <summary>
    /// Only calls MoveToNextLevel. Unlike the retry handler, it does not hide its own panel.
    /// </summary>
    protected void LevelCompleteContinueButtonOnClick() { levelController.MoveToNextLevel(); }
    #endregion

    #region  Game Over Display
    protected void SetupGameOverDisplay() 
    {
        if (gameOverDisplay)
        {
            if (gameOverRetryButton)
            {
                gameOverRetryButton.onClick.AddListener(GameOverRertyButtonOnClick);
            }
        }
        else
        {
            Debug.LogError("Missing Game Over Display");
        }

        gameOverDisplay.SetActive(false);
    }

    /// <summary>
    /// Uses the same total as the level-complete panel (saved points plus stage points), shown as a
    /// bare number with no " Points" suffix.
    /// </summary>
    public void ShowGameOverDisplay(PlayerController playerController, PlayerSaveDetails playerSaveDetails) 
    {
        gameOverDisplay.SetActive(true);

        int totalPoints = playerSaveDetails.TotalPoints + playerController.CurrentStagePoints;

        gameOverFinalScoreText.text = totalPoints.ToString();

        ActivateGameplayUI(false);
        ActivateBaseUserInterface(false);
    }

    /// <summary>
    /// ResetGame runs before the game-over panel is hidden.
    /// </summary>
    protected void GameOverRertyButtonOnClick() { levelController.ResetGame(); gameOverDisplay.SetActive(false); }
    #endregion

    #region Pause Menu

    /// <summary>
    /// The pause button opens the panel, and the resume and return-to-menu buttons sit alongside
    /// it. None of them is wired if the panel itself is missing.
    /// </summary>
    protected void SetupPauseDisplay() 
    {
        if (pauseMenuDisplay)
        {
            if (pauseButton) 
            {
                pauseButton.onClick.AddListener(PauseButtonOnClick);
            }

            if (pauseResumeButton) 
            {
                pauseResumeButton.onClick.AddListener(PauseResumeButtonOnClick);
            }

            if (pauseReturnToMenuButton) 
            {
                pauseReturnToMenuButton.onClick.AddListener(PauseReturnToMenu);
            }
        }
        else
        {
            Debug.LogError("Pause Menu Display Missing");
        }

        pauseMenuDisplay.SetActive(false);
    }

    public void PauseButtonOnClick() 
    {
        // Only acts while Playing, so clicking pause in any other state, or again while paused,
        // changes nothing.
        if(levelController.CurrentLevelState == LevelController.LevelState.Playing) 
        {
            levelController.PauseGame(true);
            pauseMenuDisplay.SetActive(true);

            ActivateBaseUserInterface(false);
            ActivateGameplayUI(false);
        }
    }

    public void PauseResumeButtonOnClick() 
    {
        // Only acts while Paused, so this reverses exactly what PauseButtonOnClick did.
        if (levelController.CurrentLevelState == LevelController.LevelState.Paused) 
        {
            levelController.PauseGame(false);
            pauseMenuDisplay.SetActive(false);

            ActivateBaseUserInterface(true);
            ActivateGameplayUI(true);
        }
    }
    #endregion

    /// <summary>
    /// Passes the fixed scene name "MainMenu" to the scene loader without first calling
    /// PauseGame(false).
    /// </summary>
    protected void PauseReturnToMenu() { sceneLoader.ChangeScene("MainMenu"); }

    #region Animations

    /// <summary>
    /// Two decimals, so 2.5 shows as "2.50 Seconds".
    /// </summary>
    public void UpdateShowingObjectsTimerDisplay(float timer) { timerDisplayText.text = timer.ToString("F2") + " Seconds"; }

    /// <summary>
    /// Turning it on also hides the gameplay UI. Turning it off only hides the timer panel and
    /// leaves the gameplay UI for other code to restore.
    /// </summary>
    public void ActivateShowingObjectsDisplay(bool shouldActivate) 
    {
        if (shouldActivate) 
        {
            ActivateGameplayUI(false);
            showObjectsTimerDisplay.SetActive(true);
        }
        else 
        {
            showObjectsTimerDisplay.SetActive(false);
        }     
    }
    #endregion

    #region Debug Options
    /// <summary>
    /// All three testing buttons are wired under the single revealAllTilesButton check, and the
    /// grid controller is fetched only in that case.
    /// </summary>
    protected void SetupDebugOptions() 
    {
        if (revealAllTilesButton)
        {
            gridController = levelController.GridController;
            revealAllTilesButton.onClick.AddListener(DebugRevealAllTiles);
            revealAllObjectAndExitsButton.onClick.AddListener(DebugRevealObjectsAndExits);
            revealRadiusButton.onClick.AddListener(DebugRadiusReveal);
        }
    }

    /// <summary>
    /// With gridController null these handlers do nothing, which is the case whenever debug setup
    /// skipped the buttons.
    /// </summary>
    protected void DebugRevealAllTiles() { if (gridController) { gridController.RevealAllTiles(); } }
    protected void DebugRevealObjectsAndExits() { if (gridController) { gridController.RevealAllObjectsAndExits(); } }
    protected void DebugRadiusReveal() { if (gridController) { gridController.DebugRadiusReveal(); } }

    #endregion
}
