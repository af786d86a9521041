/// <summary>
/// Values 0 to 6 index the per-mode holders and themes, and the values from halloween onward are
/// event modes.
/// </summary>
public enum GameMode
{
    normal,
    hardest,
    challenge,
    halloween,
    ocean,
    christmas,
    valentine
}
