/// <summary>
/// Declares OnSelected, which receives an IButtonSelectListenner.
/// </summary>
public interface IOnButtonSelected
{
    void OnSelected(IButtonSelectListenner obj);
}
