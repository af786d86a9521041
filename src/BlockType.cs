/// <summary>
/// Every name here aliases the single value 0, so all four compare equal.
/// </summary>
public enum BlockType
{
    None = 0,
    Normal = None,
    normal = None,
    WHITE = None
}
