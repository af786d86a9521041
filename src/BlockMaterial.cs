/// <summary>
/// Names three block materials, numbered 0 to 2.
/// </summary>
public enum BlockMaterial
{
    Plastic,
    Wood,
    Metal
}
