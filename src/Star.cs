/*
 * A level goal that pops when a Block of the same type enters its trigger, then asks the parent
 * LevelMap to check progress. isActivated makes it count only once until Clean resets it and shows
 * it again for reuse.
 */
using UnityEngine;

public class Star : MonoBehaviour, ICleanable
{
    protected Transform _transform;
    protected SpriteRenderer sr;
    public BlockType type;
    protected bool isActivated = false;


    void Start()
    {
        _transform = transform;
        if (sr == null)
            sr = GetComponentInChildren<SpriteRenderer>();
    }
    public virtual void SetColor(Color c)
    {
        if (sr == null)
        {
            sr = GetComponentInChildren<SpriteRenderer>();
        }
        // White stars take the passed colour; any other type uses the theme material at the type's
        // value minus one, e.g. value 2 reads entry 1.
        if (type == BlockType.WHITE)
        {
            sr.color = c;
        }
        else
            sr.color = Controller.Instance.themeMaterials[((int)type) - 1].color;
    }
    public void Active()
    {
        gameObject.SetActive(true);
    }
    public void Deactive()
    {
        gameObject.SetActive(false);
    }
    public virtual void Pop()
    {
        SoundManager.Instance.PlaySFX(SFX.star, 1);
        try
        {
            // A failed effect lookup is ignored so the animation trigger still fires.
            EffectManager.Instance.GetEffect(EffectType.ExplodeFirework).Active(transform.position, sr.color);
        }
        catch
        {
        }

        GetComponent<Animator>().SetTrigger("Active");
    }
    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (!isActivated && collision.CompareTag("Block"))
        {
            if (collision.GetComponent<Block>().type == type)
            {
                isActivated = true;
                Pop();
                // Only the first matching Block gets here, since isActivated is already set.
                _transform.GetComponentInParent<LevelMap>().Check();
            }
        }
    }
    public void Clean()
    {
        isActivated = false;
        Active();
    }

}
