/// <summary>
/// Three social panel kinds plus None, numbered 0 to 3.
/// </summary>
public enum FacebookPanelType
{
    Share,
    Invite,
    Fanpage,
    None
}
