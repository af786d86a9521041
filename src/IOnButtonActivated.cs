/// <summary>
/// Declares a single parameterless Active call with no result.
/// </summary>
public interface IOnButtonActivated
{
    void Active();
}
