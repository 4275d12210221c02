/*
 * Builds a rectangular grid of GridSection objects for a stage and gives roles to random sections.
 * GenerateGrid instantiates every section, links each to its left and upper neighbour, then places
 * the exit, then a player start at a minimum distance from the exit, then blockers and pickup
 * objects. Sections move from unassignedSections to assignedSections as they get a role and also
 * go into per-type lists. The public methods reveal sections for fog of war, pick warp targets
 * among unassigned unrevealed sections, and toggle a temporary view of all assigned sections.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridController : MonoBehaviour
{
    [SerializeField]
    protected GridObjectsInformation gridSectionInformation;

    [SerializeField]
    protected GameObject gridSectionPrefab;
    [SerializeField]
    protected Transform gridParent;

    /// <summary>
    /// Indexed [x, y] with x as column and y as row; empty until GenerateGrid sizes it from the
    /// stage.
    /// </summary>
    protected GridSection[,] gridSections = new GridSection[0, 0];
    public GridObjectsInformation GridSectionInformation
    {
        get { return gridSectionInformation; }
    }
    public GridSection[,] GridSections
    {
        get { return gridSections; }
    }

    /// <summary>
    /// Each section starts in unassignedSections and moves to assignedSections once it gets a role,
    /// so an index drawn from unassignedSections never picks an assigned section.
    /// </summary>
    protected List<GridSection> assignedSections = new List<GridSection>();
    protected List<GridSection> unassignedSections = new List<GridSection>();
    /// <summary>
    /// AddToRevealedList keeps these two lists apart; every section begins in notRevealedSections.
    /// </summary>
    protected List<GridSection> revealedSections = new List<GridSection>();
    protected List<GridSection> notRevealedSections = new List<GridSection>();

    /// <summary>
    /// Per-type lists recording where each blocker and pickup was placed.
    /// </summary>
    protected List<GridSection> blockerSections = new List<GridSection>();

    protected List<GridSection> objectSectionsLights = new List<GridSection>();
    protected List<GridSection> objectSectionsMaps = new List<GridSection>();
    protected List<GridSection> objectSectionsWarps = new List<GridSection>();
    protected List<GridSection> objectSectionsBoots = new List<GridSection>();
    protected List<GridSection> objectSectionsTokens = new List<GridSection>();
    protected List<GridSection> objectSectionsBadTokens = new List<GridSection>();

    protected GridSection exitSection;
    protected GridSection playerStartSection;
    public GridSection PlayerStartSection
    {
        get { return playerStartSection; }
    }

    protected Vector2 gridOffset = new Vector2(0f, 0f);
    protected Vector2 gridCentre = new Vector2(0f, 0f);
    protected StageDetails currentStageDetails;
    public StageDetails CurretStageDetails
    {
        get { return currentStageDetails; }
    }

    public void GenerateGrid(StageDetails stageDetails)
    {
        currentStageDetails = stageDetails;
        //calculate grid centre
        gridCentre = currentStageDetails.GridSize / 2;
        // Integer halving then negating x gives the parent's position; for a 5 by 5 grid the
        // centre is (-2, 2), which plus the section positions (0, 0) to (4, -4) spans -2 to 2 on
        // both axes.
        gridCentre.x *= -1;
        // For even widths and heights the half-tile shift centres the columns and rows; a width of
        // 4 gives a centre x of -2 + 0.5 = -1.5, a height of 4 a centre y of 2 - 0.5 = 1.5.
        if (currentStageDetails.GridSize.x % 2 == 0)
            gridCentre.x += 0.5f;
        if (currentStageDetails.GridSize.y % 2 == 0)
            gridCentre.y -= 0.5f;
        gridParent.position = gridCentre;

        gridSections = new GridSection[currentStageDetails.GridSize.x, currentStageDetails.GridSize.y];
        //generate all grid blocks (use prefab grid section)
        for (int y = 0; y < currentStageDetails.GridSize.y; y++)
        {
            // Rows are filled in order with x inner, so when (x, y) is made only its left and
            // upper neighbours exist; linking to those two covers each adjacent pair once, and the
            // first row and column skip the missing side.
            for (int x = 0; x < currentStageDetails.GridSize.x; x++)
            {
                GameObject tempGridGameObject = GameObject.Instantiate(gridSectionPrefab);
                GridSection tempGridSection = tempGridGameObject.GetComponent<GridSection>();
                tempGridGameObject.transform.parent = gridParent;
                Vector2Int gridIndex = new Vector2Int(x, y);
                // Y is negated so row 0 is the top row and higher rows sit further down.
                Vector2 gridWorldPosition = new Vector2(x, -y);
                tempGridSection.SetupGridSection(this, gridIndex, gridWorldPosition);
                gridSections[x, y] = tempGridSection;
                //add as unassigned
                unassignedSections.Add(gridSections[x, y]);
                notRevealedSections.Add(gridSections[x, y]);
                //set up dual way reference for neighbours
                if (x > 0)
                    tempGridSection.AddNeighbour(gridSections[x - 1, y], NeighbourDirection.Left);
                if (y > 0)
                    tempGridSection.AddNeighbour(gridSections[x, y - 1], NeighbourDirection.Up);
            }
        }
        // Order matters: the start section measures its distance from exitSection, and objects
        // only take sections still unassigned after both.
        GenerateExitLocations();
        GeneratePlayerStartSection();
        GenerateAdditionalObjects();
        Debug.Log("Grid Created");
    }

    protected void GenerateExitLocations()
    {
        // Integer Random.Range excludes its upper bound, so for a non-empty list the index stays
        // below Count.
        int index = UnityEngine.Random.Range(0, unassignedSections.Count);
        if (!assignedSections.Contains(unassignedSections[index]))
        {
            unassignedSections[index].SetSpecificTileType(GridSectionType.Exit);
            exitSection = unassignedSections[index];
            assignedSections.Add(unassignedSections[index]);
            unassignedSections.RemoveAt(index);
        }
    }

    protected void GeneratePlayerStartSection() //need to make sure this is relatively far away from the exit
    {
        //get the minimum offset distance for spawn to exit
        int biggerSide = 1;
        if (currentStageDetails.GridSize.x >= currentStageDetails.GridSize.y)
        {
            int tempValue = currentStageDetails.GridSize.x / 2;
            if (tempValue > 1)
                biggerSide = tempValue;
        }
        else
        {
            int tempValue = currentStageDetails.GridSize.y / 2;
            if (tempValue > 1)
                biggerSide = tempValue;
        }
        List<GridSection> goodSpawnLocations = new List<GridSection>();
        foreach (GridSection item in unassignedSections)
        {
            int xOffset = Mathf.Abs(exitSection.GridIndex.x - item.GridIndex.x);
            int yOffset = Mathf.Abs(exitSection.GridIndex.y - item.GridIndex.y);
            // A section qualifies when it is at least biggerSide from the exit on either axis, not
            // both; on a 6 by 4 grid with the exit at (0, 0), (3, 0) and (0, 3) qualify but (2, 2)
            // does not.
            if (xOffset >= biggerSide || yOffset >= biggerSide)
            {
                goodSpawnLocations.Add(item);
            }
        }
        //select the good spawn locations
        int index = UnityEngine.Random.Range(0, goodSpawnLocations.Count);
        if (!assignedSections.Contains(goodSpawnLocations[index]))
        {
            goodSpawnLocations[index].SetSpecificTileType(GridSectionType.PlayerStart);
            playerStartSection = goodSpawnLocations[index];
            assignedSections.Add(goodSpawnLocations[index]);
            // Removal is by reference because index points into goodSpawnLocations, not into
            // unassignedSections.
            unassignedSections.Remove(playerStartSection);
        }
    }

    /// <summary>
    /// Turns one random unassigned section into a blocker; with no unassigned sections left it does
    /// nothing.
    /// </summary>
    protected void GenerateBlockingSections()
    {
        if (unassignedSections.Count > 0)
        {
            //should more robust but with time constraints this works for prototype
            int index = UnityEngine.Random.Range(0, unassignedSections.Count);
            if (!assignedSections.Contains(unassignedSections[index]))
            {
                unassignedSections[index].SetSpecificTileType(GridSectionType.Blocking);
                blockerSections.Add(unassignedSections[index]);
                assignedSections.Add(unassignedSections[index]);
                unassignedSections.RemoveAt(index);
            }
        }
    }

    #region Grid Object Powerups
    /// <summary>
    /// Each type gets its Max count of independent rolls, each placing one section when a random
    /// value in 0 to 1 falls below the type's chance; MaxLights 4 with LightsChance 0.5 gives 0 to
    /// 4 lights, 2 on average.
    /// </summary>
    protected void GenerateAdditionalObjects()
    {
        //first do blocking areas
        if (currentStageDetails.MaxBlockers > 0)
        {
            // Types are placed in a fixed order, blockers first and bad tokens last, so on a
            // crowded grid the later types are the ones that run out of free sections.
            for (int i = 0; i < currentStageDetails.MaxBlockers; i++)
            {
                if (UnityEngine.Random.Range(0f, 1f) < currentStageDetails.BlockersChance)
                {
                    GenerateBlockingSections();
                }
            }
        }
        //now generate the light
        if (currentStageDetails.MaxLights > 0)
        {
            for (int i = 0; i < currentStageDetails.MaxLights; i++)
            {
                if (UnityEngine.Random.Range(0f, 1f) < currentStageDetails.LightsChance)
                {
                    GenerateAdditionalObjectLight();
                }
            }
        }
        //now generate the maps
        if (currentStageDetails.MaxMaps > 0)
        {
            for (int i = 0; i < currentStageDetails.MaxMaps; i++)
            {
                if (UnityEngine.Random.Range(0f, 1f) < currentStageDetails.MapsChance)
                {
                    GenerateAdditionalObjectMap();
                }
            }
        }
        //now generate the warps
        if (currentStageDetails.MaxWarps > 0)
        {
            for (int i = 0; i < currentStageDetails.MaxWarps; i++)
            {
                if (UnityEngine.Random.Range(0f, 1f) < currentStageDetails.WarpsChance)
                {
                    GenerateAdditionalObjectWarp();
                }
            }
        }
        //now generate the boots
        if (currentStageDetails.MaxBoots > 0)
        {
            for (int i = 0; i < currentStageDetails.MaxBoots; i++)
            {
                if (UnityEngine.Random.Range(0f, 1f) < currentStageDetails.BootsChance)
                {
                    GenerateAdditionalObjectBoots();
                }
            }
        }
        //now generate the tokens
        if (currentStageDetails.MaxTokens > 0)
        {
            for (int i = 0; i < currentStageDetails.MaxTokens; i++)
            {
                if (UnityEngine.Random.Range(0f, 1f) < currentStageDetails.TokensChance)
                {
                    GenerateAdditionalObjectToken();
                }
            }
        }
        //now generate the bad tokens
        if (currentStageDetails.MaxBadTokens > 0)
        {
            for (int i = 0; i < currentStageDetails.MaxBadTokens; i++)
            {
                if (UnityEngine.Random.Range(0f, 1f) < currentStageDetails.BadTokensChance)
                {
                    GenerateAdditionalObjectBadToken();
                }
            }
        }
    }

    /// <summary>
    /// All six placement methods follow one pattern: pick a random unassigned section, give it the
    /// object type, record it in its type list and in assignedSections, and take it out of
    /// unassignedSections; an empty pool makes the call do nothing.
    /// </summary>
    protected void GenerateAdditionalObjectLight()
    {
        if (unassignedSections.Count > 0)
        {
            //should more robust but with time constraints this works for prototype
            int index = UnityEngine.Random.Range(0, unassignedSections.Count);
            if (!assignedSections.Contains(unassignedSections[index]))
            {
                unassignedSections[index].SetSpecificTileType(GridObjectType.Light);
                objectSectionsLights.Add(unassignedSections[index]);
                assignedSections.Add(unassignedSections[index]);
                unassignedSections.RemoveAt(index);
            }
        }
    }

    protected void GenerateAdditionalObjectMap()
    {
        if (unassignedSections.Count > 0)
        {
            //should more robust but with time constraints this works for prototype
            int index = UnityEngine.Random.Range(0, unassignedSections.Count);
            if (!assignedSections.Contains(unassignedSections[index]))
            {
                unassignedSections[index].SetSpecificTileType(GridObjectType.Map);
                objectSectionsMaps.Add(unassignedSections[index]);
                assignedSections.Add(unassignedSections[index]);
                unassignedSections.RemoveAt(index);
            }
        }
    }

    protected void GenerateAdditionalObjectWarp()
    {
        if (unassignedSections.Count > 0)
        {
            //should more robust but with time constraints this works for prototype
            int index = UnityEngine.Random.Range(0, unassignedSections.Count);
            if (!assignedSections.Contains(unassignedSections[index]))
            {
                unassignedSections[index].SetSpecificTileType(GridObjectType.Warp);
                objectSectionsWarps.Add(unassignedSections[index]);
                assignedSections.Add(unassignedSections[index]);
                unassignedSections.RemoveAt(index);
            }
        }
    }

    protected void GenerateAdditionalObjectBoots()
    {
        if (unassignedSections.Count > 0)
        {
            //should more robust but with time constraints this works for prototype
            int index = UnityEngine.Random.Range(0, unassignedSections.Count);
            if (!assignedSections.Contains(unassignedSections[index]))
            {
                unassignedSections[index].SetSpecificTileType(GridObjectType.Boot);
                objectSectionsBoots.Add(unassignedSections[index]);
                assignedSections.Add(unassignedSections[index]);
                unassignedSections.RemoveAt(index);
            }
        }
    }

    protected void GenerateAdditionalObjectToken()
    {
        if (unassignedSections.Count > 0)
        {
            //should more robust but with time constraints this works for prototype
            int index = UnityEngine.Random.Range(0, unassignedSections.Count);
            if (!assignedSections.Contains(unassignedSections[index]))
            {
                unassignedSections[index].SetSpecificTileType(GridObjectType.Token);
                objectSectionsTokens.Add(unassignedSections[index]);
                assignedSections.Add(unassignedSections[index]);
                unassignedSections.RemoveAt(index);
            }
        }
    }

    /// <summary>
    /// Being placed last, bad tokens only get the sections left after every other type.
    /// </summary>
    protected void GenerateAdditionalObjectBadToken()
    {
        if (unassignedSections.Count > 0)
        {
            //should more robust but with time constraints this works for prototype
            int index = UnityEngine.Random.Range(0, unassignedSections.Count);
            if (!assignedSections.Contains(unassignedSections[index]))
            {
                unassignedSections[index].SetSpecificTileType(GridObjectType.BadToken);
                objectSectionsBadTokens.Add(unassignedSections[index]);
                assignedSections.Add(unassignedSections[index]);
                unassignedSections.RemoveAt(index);
            }
        }
    }
    #endregion
    #region Adjusting Fog of War
    /// <summary>
    /// A section already revealed is ignored, and a new one leaves notRevealedSections so the two
    /// lists stay disjoint; RandomUnrevealedSectionForWarp reads notRevealedSections.
    /// </summary>
    public void AddToRevealedList(GridSection sectionToReveal)
    {
        if (!revealedSections.Contains(sectionToReveal))
        {
            revealedSections.Add(sectionToReveal);
            if (notRevealedSections.Contains(sectionToReveal))
                notRevealedSections.Remove(sectionToReveal);
        }
    }

    /// <summary>
    /// Walks the whole array by its own dimensions rather than the stage size, calling
    /// MarkAsDiscovered on every section.
    /// </summary>
    public void RevealAllTiles()
    {
        for (int x = 0; x < gridSections.GetLength(0); x++)
        {
            for (int y = 0; y < gridSections.GetLength(1); y++)
            {
                gridSections[x, y].MarkAsDiscovered();
            }
        }
    }

    /// <summary>
    /// Only assigned sections whose GridSectionType is Object are revealed, so the player start and
    /// blockers stay hidden unless they report that type; the exit is revealed on its own.
    /// </summary>
    public void RevealAllObjectsAndExits()
    {
        foreach (GridSection item in assignedSections)
        {
            if (item.GridSectionType == GridSectionType.Object)
            {
                item.MarkAsDiscovered();
            }
        }
        exitSection.MarkAsDiscovered();
    }

    /// <summary>
    /// Reveals a square of side 2 * revealRadius + 1 around the centre, skipping indices outside
    /// the grid; radius 1 at (0, 0) reveals (0..1, 0..1), four sections, and radius 0 reveals just
    /// the centre.
    /// </summary>
    public void RevealInRadiusOfSection(GridSection revealCentreSection, int revealRadius)
    {
        Vector2Int sectionIndex = revealCentreSection.GridIndex;
        for (int xOffset = revealRadius * -1; xOffset < revealRadius + 1; xOffset++)
        {
            int xIndex = sectionIndex.x + xOffset;
            if (xIndex < 0)
                continue;
            if (xIndex > currentStageDetails.GridSize.x - 1)
                continue;
            for (int yOffset = revealRadius * -1; yOffset < revealRadius + 1; yOffset++)
            {
                int yIndex = sectionIndex.y + yOffset;
                if (yIndex < 0)
                    continue;
                if (yIndex > currentStageDetails.GridSize.y - 1)
                    continue;
                gridSections[xIndex, yIndex].MarkAsDiscovered();
            }
        }
    }


    /// <summary>
    /// Picks a random section that is both unassigned and still in notRevealedSections, falling
    /// back to exitSection when there is none, so the result is either an empty unrevealed section
    /// or the exit.
    /// </summary>
    public GridSection RandomUnrevealedSectionForWarp()
    {
        if (notRevealedSections.Count > 0)
        {
            //first create a list of only the unassigned sections that were also not revealed
            List<GridSection> validUnassigns = new List<GridSection>();
            foreach (GridSection item in unassignedSections)
            {
                if (notRevealedSections.Contains(item))
                    validUnassigns.Add(item);
            }
            if (validUnassigns.Count == 0)
                return exitSection;
            //then randomly choose 1
            int index = UnityEngine.Random.Range(0, validUnassigns.Count);
            return validUnassigns[index];
        }
        else
            return exitSection;
    }

    public void DebugRadiusReveal()
    {
        // Integer halving picks the middle section, or the one right of and below the middle for
        // even sizes; on a 4 by 4 grid that is (2, 2), and radius 2 then reaches every section.
        int x = currentStageDetails.GridSize.x / 2;
        int y = currentStageDetails.GridSize.y / 2;
        RevealInRadiusOfSection(gridSections[x, y], 2);
    }

    /// <summary>
    /// Covers every assigned section, which includes the exit, the player start, blockers and
    /// objects.
    /// </summary>
    public void TemporaryShowAllObjects()
    {
        foreach (GridSection item in assignedSections)
        {
            item.TemporaryShowObject();
        }
    }
    public void TurnOffTempShowObjects()
    {
        foreach (GridSection item in assignedSections)
        {
            item.TurnOffTempShowObject();
        }
        // Besides ending the temporary view, this marks the player start as discovered.
        playerStartSection.MarkAsDiscovered();
    }

    #endregion
}
