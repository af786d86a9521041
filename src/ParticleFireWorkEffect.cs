/*
 * Firework particle effect that plays at a given position, optionally tinted; it counts as active
 * until its particle system stops.
 */
using UnityEngine;

public class ParticleFireWorkEffect : EffectAbstract
{
    ParticleSystem ps;
    BlockType type;

    void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    public override bool IsActive()
    {
        // Fetched here as well in case this is queried before Awake.
        if (ps == null)
        {
            ps = GetComponent<ParticleSystem>();
        }
        return !ps.isStopped;
    }

    public override void Active(Vector3 pos)
    {
        gameObject.active = true;
        transform.position = pos;
        ps.Play();
    }

    public override void Active(Vector3 pos, Color c)
    {
        Active(pos);
        this.type = type;
        ps.startColor = c;
    }
}
