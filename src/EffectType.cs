/// <summary>
/// Its values 0 to 4 index EffectManager's pools and prefabs.
/// </summary>
public enum EffectType
{
    Explode,
    ExplodeFirework,
    StarPopUp,
    TNT,
    Smoke
}
