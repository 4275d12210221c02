/*
 * Holds per-type display and scoring settings for grid objects in an editor-created asset.
 * GridObjectStats bundles a sprite, tint colour, points value and rarity, and
 * GridObjectsInformation keeps one such entry per object type, editable in the inspector.
 * GetSprite and GetSpriteColor switch on a GridObjectType to return the matching entry's sprite or
 * colour.
 */
using UnityEngine;

[System.Serializable]
public class GridObjectStats
{
    /// <summary>
    /// The constructor and the field initialisers set the same defaults: no sprite, magenta, 1
    /// point and rarity 1.
    /// </summary>
    public GridObjectStats()
    {
        objectSprite = null;
        objectColor = Color.magenta;
        pointsWorth = 1;
        rarity = 1f;
    }
    [SerializeField]
    protected Sprite objectSprite;
    public Sprite ObjectSprite
    {
        get { return objectSprite; }
    }

    /// <summary>
    /// With magenta as the default, an entry whose colour was never set in the asset shows magenta.
    /// </summary>
    [SerializeField]
    protected Color objectColor = Color.magenta;
    public Color ObjectColor
    {
        get { return objectColor; }
    }

    [SerializeField]
    protected int pointsWorth = 1;
    public int PointsWorth
    {
        get { return pointsWorth; }
    }

    /// <summary>
    /// Range limits the inspector slider to 0.2 to 1 and does not clamp the value in code.
    /// </summary>
    [SerializeField]
    [Range(0.2f, 1f)]
    protected float rarity = 1f;
    public float Rarity
    {
        get { return rarity; }
    }
}

/// <summary>
/// CreateAssetMenu adds an entry under ScriptableObjects in the editor's Create menu, so these
/// settings live in an asset that any component can reference.
/// </summary>
[CreateAssetMenu(fileName ="GridObjectsInformation", menuName = "ScriptableObjects/GridObjectsInformation")]
public class GridObjectsInformation : ScriptableObject
{
    /// <summary>
    /// Returned for GridObjectType.None by both lookups.
    /// </summary>
    [SerializeField]
    protected GridObjectStats testGridObject = new GridObjectStats();
    public GridObjectStats TestGridObject
    {
        get { return testGridObject; }
    }
    /// <summary>
    /// Each entry is built with the constructor defaults, so a new asset starts with every type
    /// filled in rather than null.
    /// </summary>
    [SerializeField]
    protected GridObjectStats lightObject = new GridObjectStats();
    public GridObjectStats LightObject
    {
        get { return lightObject; }
    }

    [SerializeField]
    protected GridObjectStats mapObject = new GridObjectStats();
    public GridObjectStats MapObject
    {
        get { return mapObject; }
    }

    [SerializeField]
    protected GridObjectStats tokenObject = new GridObjectStats();
    public GridObjectStats TokenObject
    {
        get { return tokenObject; }
    }

    [SerializeField]
    protected GridObjectStats bootObject = new GridObjectStats();
    public GridObjectStats BootObject
    {
        get { return bootObject; }
    }

    [SerializeField]
    protected GridObjectStats warpObject = new GridObjectStats();
    public GridObjectStats WarpObject
    {
        get { return warpObject; }
    }

    [SerializeField]
    protected GridObjectStats badTokenObject = new GridObjectStats();
    public GridObjectStats BadTokenObject
    {
        get { return badTokenObject; }
    }

    [SerializeField]
    protected GridObjectStats reshuffleObject = new GridObjectStats();
    public GridObjectStats ReshuffleObject
    {
        get { return reshuffleObject; }
    }

    [SerializeField]
    protected GridObjectStats randomObject = new GridObjectStats();
    public GridObjectStats RandomObject
    {
        get { return randomObject; }
    }

    #region Public API utility functions
    /// <summary>
    /// Maps each listed GridObjectType to its entry's sprite; any other value returns null.
    /// </summary>
    public Sprite GetSprite(GridObjectType objectType)
    {
        switch (objectType)
        {
            case GridObjectType.None:
                return testGridObject.ObjectSprite;
            case GridObjectType.Light:
                return lightObject.ObjectSprite;
            case GridObjectType.Map:
                return mapObject.ObjectSprite;
            case GridObjectType.Token:
                return tokenObject.ObjectSprite;
            case GridObjectType.Boot:
                return bootObject.ObjectSprite;
            case GridObjectType.Warp:
                return warpObject.ObjectSprite;
            case GridObjectType.BadToken:
                return badTokenObject.ObjectSprite;
            case GridObjectType.Reshuffle:
                return reshuffleObject.ObjectSprite;
            case GridObjectType.Random:
                return randomObject.ObjectSprite;
            default:
                return null;
        }
    }

    /// <summary>
    /// Same mapping as GetSprite but returning the entry's colour; an unmatched type gives magenta,
    /// the same as an unset entry.
    /// </summary>
    public Color GetSpriteColor(GridObjectType objectType)
    {
        switch (objectType)
        {
            case GridObjectType.None:
                return testGridObject.ObjectColor;
            case GridObjectType.Light:
                return lightObject.ObjectColor;
            case GridObjectType.Map:
                return mapObject.ObjectColor;
            case GridObjectType.Token:
                return tokenObject.ObjectColor;
            case GridObjectType.Boot:
                return bootObject.ObjectColor;
            case GridObjectType.Warp:
                return warpObject.ObjectColor;
            case GridObjectType.BadToken:
                return badTokenObject.ObjectColor;
            case GridObjectType.Reshuffle:
                return reshuffleObject.ObjectColor;
            case GridObjectType.Random:
                return randomObject.ObjectColor;
            default:
                return Color.magenta;
        }
    }
    #endregion
}
