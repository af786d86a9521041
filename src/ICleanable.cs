/// <summary>
/// Declares a single parameterless Clean operation with no result.
/// </summary>
public interface ICleanable
{
    void Clean();
}
