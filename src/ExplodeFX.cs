/*
 * A particle effect that stays active until its ParticleSystem stops, starting black or in a given
 * color.
 */
using UnityEngine;

public class ExplodeFX : EffectAbstract
{
    ParticleSystem ps;

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    public override bool IsActive()
    {
        // ps is fetched lazily because IsActive can be called before Awake has run on an inactive
        // object.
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
        ps.startColor = Color.black;
        ps.Play();
    }

    public override void Active(Vector3 pos, Color color)
    {
        Active(pos);
        // The color is applied after Active, overriding its black default.
        ps.startColor = color;
    }
}
