/// <summary>
/// Names three reward kinds, Hint, Skip and FreeHint, valued 0, 1 and 2.
/// </summary>
public enum RewardType
{
    Hint,
    Skip,
    FreeHint
}
