/*
 * Plays its ParticleSystem at a position and counts as active until the system stops; the color
 * overload does nothing, so particles keep their own color.
 */
using UnityEngine;

public class ExplodeParticleFX : EffectAbstract
{
    ParticleSystem ps;

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    public override bool IsActive()
    {
        if(ps == null)
        {
            ps = GetComponent<ParticleSystem>();
        }
        return !ps.isStopped;
    }

    public override void Active(Vector3 pos)
    {
        gameObject.active = true;
        this.transform.position = pos;
        ps.Play();
    }

    public override void Active(Vector3 pos, Color color)
    {
    }
}
