using UnityEngine;

/// <summary>
/// The points and the stage reached, kept in PlayerPrefs so that they outlive a scene reload.
/// </summary>
public class PlayerSaveDetails
{
    protected int totalPoints;
    public int TotalPoints
    {
        get { return totalPoints; }
    }
    protected int currentStage;
    public int CurrentStage
    {
        get { return currentStage; }
    }

    public void LoadDetails()
    {
        totalPoints = PlayerPrefs.GetInt("TotalPoints", 0);
        currentStage = PlayerPrefs.GetInt("CurrentStage", 0);
    }

    public void SaveDetails(int points, int stage)
    {
        totalPoints = points;
        currentStage = stage;
        PlayerPrefs.SetInt("TotalPoints", totalPoints);
        PlayerPrefs.SetInt("CurrentStage", currentStage);
    }
}
