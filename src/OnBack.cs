/// <summary>
/// Declares one method, OnBack, for implementers to fill with their back handling.
/// </summary>
public interface OnBack
{
    void OnBack();
}
