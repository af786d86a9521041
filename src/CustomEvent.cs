/// <summary>
/// Six social actions, each followed by its success outcome, numbered 0 to 5.
/// </summary>
public enum CustomEvent
{
    Share,
    ShareSuccess,
    AppInvite,
    InviteSuccess,
    ToFanPage,
    LikedFanPage
}
