using UnityEngine;

/// <summary>
/// One tile of the grid: its type, the object it holds, its links to the tiles around it and the fog
/// drawn over it.
/// </summary>
public class GridSection : MonoBehaviour
{
    [Header("Looks")]
    [SerializeField]
    protected SpriteRenderer tileRenderer;
    [SerializeField]
    protected SpriteRenderer objectRenderer;
    // Drawn over the tile and its object.
    [SerializeField]
    protected SpriteRenderer fogRenderer;

    [SerializeField]
    protected Sprite emptySprite;
    [SerializeField]
    protected Sprite exitSprite;
    [SerializeField]
    protected Sprite playerStartSprite;
    [SerializeField]
    protected Sprite blockingSprite;

    protected GridController gridController;
    protected Vector2Int gridIndex;
    public Vector2Int GridIndex
    {
        get { return gridIndex; }
    }
    protected GridSectionType gridSectionType;
    public GridSectionType GridSectionType
    {
        get { return gridSectionType; }
    }
    protected GridObjectType gridObjectType;
    public GridObjectType GridObjectType
    {
        get { return gridObjectType; }
    }
    protected Neighbours neighbours;
    public Neighbours Neighbours
    {
        get { return neighbours; }
    }

    /// <summary>
    /// The section is already parented to gridParent, so the position is local to it.
    /// </summary>
    public void SetupGridSection(GridController controller, Vector2Int index, Vector2 worldPosition)
    {
        gridController = controller;
        gridIndex = index;
        transform.localPosition = worldPosition;
    }

    /// <summary>
    /// Fills this section's slot and the other's opposite slot, so one call links both ways.
    /// </summary>
    public void AddNeighbour(GridSection neighbour, NeighbourDirection direction)
    {
        switch (direction)
        {
            case NeighbourDirection.Left:
                neighbours.leftNeighbour = neighbour;
                neighbour.neighbours.rightNeighbour = this;
                break;
            case NeighbourDirection.Right:
                neighbours.rightNeighbour = neighbour;
                neighbour.neighbours.leftNeighbour = this;
                break;
            case NeighbourDirection.Up:
                neighbours.upNeighbour = neighbour;
                neighbour.neighbours.downNeighbour = this;
                break;
            case NeighbourDirection.Down:
                neighbours.downNeighbour = neighbour;
                neighbour.neighbours.upNeighbour = this;
                break;
        }
    }

    #region Tile Type
    /// <summary>
    /// Any type but Object also clears the object held, which is how a pickup is used up.
    /// </summary>
    public void SetSpecificTileType(GridSectionType sectionType)
    {
        gridSectionType = sectionType;
        switch (sectionType)
        {
            case GridSectionType.Exit:
                tileRenderer.sprite = exitSprite;
                break;
            case GridSectionType.PlayerStart:
                tileRenderer.sprite = playerStartSprite;
                break;
            case GridSectionType.Blocking:
                tileRenderer.sprite = blockingSprite;
                break;
            default:
                tileRenderer.sprite = emptySprite;
                break;
        }
        if (sectionType != GridSectionType.Object)
        {
            gridObjectType = GridObjectType.None;
            objectRenderer.sprite = null;
        }
    }

    /// <summary>
    /// The object's look comes from the controller's GridSectionInformation; a null sprite shows
    /// nothing.
    /// </summary>
    public void SetSpecificTileType(GridObjectType objectType)
    {
        SetSpecificTileType(GridSectionType.Object);
        gridObjectType = objectType;
        objectRenderer.sprite = gridController.GridSectionInformation.GetSprite(objectType);
        objectRenderer.color = gridController.GridSectionInformation.GetSpriteColor(objectType);
    }
    #endregion

    #region Fog of War
    public void MarkAsDiscovered()
    {
        fogRenderer.enabled = false;
        gridController.AddToRevealedList(this);
    }

    /// <summary>
    /// Lifts the fog without the tile counting as revealed.
    /// </summary>
    public void TemporaryShowObject() { fogRenderer.enabled = false; }

    /// <summary>
    /// Brings the fog back, over a discovered tile too.
    /// </summary>
    public void TurnOffTempShowObject() { fogRenderer.enabled = true; }
    #endregion
}
