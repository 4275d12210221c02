using UnityEngine;

/// <summary>
/// Moves one tile a key press through the current section's neighbours, and picks up what it finds.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [Header("Pickups")]
    [SerializeField]
    protected int lightRevealRadius = 1;
    [SerializeField]
    protected int bootExtraMoves = 3;

    protected LevelController levelController;
    protected GridController gridController;
    protected GridSection currentSection;

    protected int currentStagePoints;
    public int CurrentStagePoints
    {
        get { return currentStagePoints; }
    }
    protected int movesUsed;
    public int MovesUsed
    {
        get { return movesUsed; }
    }
    protected int movesLeft;
    public int MovesLeft
    {
        get { return movesLeft; }
    }

    public void SetupPlayer(LevelController lController, GridSection startSection, int moves)
    {
        levelController = lController;
        gridController = levelController.GridController;
        movesLeft = moves;
        EnterSection(startSection);
    }

    void Update()
    {
        // Keys only count while the level is being played.
        if (levelController.CurrentLevelState != LevelController.LevelState.Playing)
            return;
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
            Move(currentSection.Neighbours.upNeighbour);
        else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
            Move(currentSection.Neighbours.downNeighbour);
        else if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
            Move(currentSection.Neighbours.leftNeighbour);
        else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
            Move(currentSection.Neighbours.rightNeighbour);
    }

    /// <summary>
    /// The grid's edge or a blocker stops the move, and it costs nothing.
    /// </summary>
    protected void Move(GridSection targetSection)
    {
        if (targetSection == null || targetSection.GridSectionType == GridSectionType.Blocking)
            return;
        movesLeft--;
        movesUsed++;
        EnterSection(targetSection);
        levelController.PlayerMoved(currentSection);
    }

    protected void EnterSection(GridSection section)
    {
        currentSection = section;
        transform.position = section.transform.position;
        section.MarkAsDiscovered();
        if (section.GridSectionType == GridSectionType.Object)
            PickUpObject(section);
    }

    #region Pickups
    /// <summary>
    /// Scores the object, then runs its effect; the tile is left Empty.
    /// </summary>
    protected void PickUpObject(GridSection section)
    {
        GridObjectsInformation information = gridController.GridSectionInformation;
        switch (section.GridObjectType)
        {
            case GridObjectType.Light:
                currentStagePoints += information.LightObject.PointsWorth;
                gridController.RevealInRadiusOfSection(section, lightRevealRadius);
                break;
            case GridObjectType.Map:
                currentStagePoints += information.MapObject.PointsWorth;
                gridController.RevealAllObjectsAndExits();
                break;
            case GridObjectType.Boot:
                currentStagePoints += information.BootObject.PointsWorth;
                movesLeft += bootExtraMoves;
                break;
            case GridObjectType.Warp:
                currentStagePoints += information.WarpObject.PointsWorth;
                EnterSection(gridController.RandomUnrevealedSectionForWarp());
                break;
            case GridObjectType.Token:
                currentStagePoints += information.TokenObject.PointsWorth;
                break;
            case GridObjectType.BadToken:
                // A bad token's points are taken away.
                currentStagePoints -= information.BadTokenObject.PointsWorth;
                break;
        }
        section.SetSpecificTileType(GridSectionType.Empty);
    }
    #endregion
}
