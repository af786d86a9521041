/*
 * Pools effects per type. Awake makes one empty list per prefab. GetEffect returns an inactive
 * pooled effect of the requested type, or clones that type's prefab under the manager and keeps
 * the clone in the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    public static EffectManager Instance;
    [SerializeField] private EffectAbstract[] prefabs;
    private List<EffectAbstract>[] pools;

    void Awake()
    {
        Instance = this;
        pools = new List<EffectAbstract>[prefabs.Length];
        for (int i = 0; i < pools.Length; i++)
        {
            pools[i] = new List<EffectAbstract>();
        }
    }

    public EffectAbstract GetEffect(EffectType type)
    {
        // The enum value indexes both the pools and the prefabs, so the prefabs must be in
        // EffectType order.
        List<EffectAbstract> pool = pools[(int)type];
        foreach (EffectAbstract effect in pool)
        {
            if (!effect.IsActive())
            {
                return effect;
            }
        }
        EffectAbstract created = Instantiate(prefabs[(int)type], transform);
        pool.Add(created);
        return created;
    }

    public void FireWork()
    {
        Vector3 pos = CameraShake.Instance.transform.position;
        pos.z = 0;
        GetEffect(EffectType.ExplodeFirework).Active(pos);
    }
}
