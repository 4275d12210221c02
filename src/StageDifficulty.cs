/// <summary>
/// Three difficulty levels a stage can be given.
/// </summary>
public enum StageDifficulty
{
    Easy, Normal, Hard
}
