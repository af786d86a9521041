/// <summary>
/// A marker type with no members, passed to IOnButtonSelected.OnSelected.
/// </summary>
public interface IButtonSelectListenner
{
}
