using UnityEngine;

/// <summary>
/// One stage's grid size, the moves the player has, and for each blocker and object type the most
/// that can be placed and the chance of each try.
/// </summary>
[System.Serializable]
public class StageDetails
{
    [SerializeField]
    protected Vector2Int gridSize;
    public Vector2Int GridSize
    {
        get { return gridSize; }
    }

    [SerializeField]
    protected int moves;
    public int Moves
    {
        get { return moves; }
    }

    [SerializeField]
    protected int maxBlockers;
    public int MaxBlockers
    {
        get { return maxBlockers; }
    }

    [SerializeField]
    protected float blockersChance;
    public float BlockersChance
    {
        get { return blockersChance; }
    }

    [SerializeField]
    protected int maxLights;
    public int MaxLights
    {
        get { return maxLights; }
    }

    [SerializeField]
    protected float lightsChance;
    public float LightsChance
    {
        get { return lightsChance; }
    }

    [SerializeField]
    protected int maxMaps;
    public int MaxMaps
    {
        get { return maxMaps; }
    }

    [SerializeField]
    protected float mapsChance;
    public float MapsChance
    {
        get { return mapsChance; }
    }

    [SerializeField]
    protected int maxWarps;
    public int MaxWarps
    {
        get { return maxWarps; }
    }

    [SerializeField]
    protected float warpsChance;
    public float WarpsChance
    {
        get { return warpsChance; }
    }

    [SerializeField]
    protected int maxBoots;
    public int MaxBoots
    {
        get { return maxBoots; }
    }

    [SerializeField]
    protected float bootsChance;
    public float BootsChance
    {
        get { return bootsChance; }
    }

    [SerializeField]
    protected int maxTokens;
    public int MaxTokens
    {
        get { return maxTokens; }
    }

    [SerializeField]
    protected float tokensChance;
    public float TokensChance
    {
        get { return tokensChance; }
    }

    [SerializeField]
    protected int maxBadTokens;
    public int MaxBadTokens
    {
        get { return maxBadTokens; }
    }

    [SerializeField]
    protected float badTokensChance;
    public float BadTokensChance
    {
        get { return badTokensChance; }
    }
}
