/*
 * Pooled effect that moves to a position and tints its star and glow sprites; Pop hides it, plays
 * a dust sound and starts a firework in the same color at the star sprite's position.
 */
using UnityEngine;

public class StarPopUpEffect : EffectAbstract
{

    [SerializeField]
    private SpriteRenderer sr;

    [SerializeField]
    private SpriteRenderer glowSr;
    Transform starTransform;
    ParticleSystem ps;
    Animator ani;
    BlockType type;
    Color c;
    void Awake()
    {
        // The star sprite's transform is cached so that Pop can read its position, which may
        // differ from the root's.
        starTransform = sr.transform;
    }

    public override bool IsActive()
    {
        return gameObject.active;
    }

    public override void Active(Vector3 pos)
    {
        gameObject.active = true;

        transform.position = pos;
    }

    public override void Active(Vector3 pos, Color c)
    {
        Active(pos);

        this.type = type;
        this.c = c;

        this.sr.color = c;
        this.glowSr.color = c;
    }

    public void Pop()
    {
        Deactive();

        SoundManager.Instance.PlaySFX(SFX.dust, 0.5f);

        try
        {
            EffectManager.Instance.GetEffect(EffectType.ExplodeFirework).Active(this.starTransform.position, this.c);
        }
        catch { }
    }
}
