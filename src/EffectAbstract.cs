/*
 * Base for effects that are shown by moving and enabling their GameObject and hidden by disabling
 * it; subclasses may redefine what counts as active.
 */
using UnityEngine;

public abstract class EffectAbstract : MonoBehaviour
{
    public abstract void Active(Vector3 pos, Color color);

    public virtual bool IsActive()
    {
        return gameObject.active;
    }

    public void Deactive()
    {
        gameObject.active = false;
    }

    public virtual void Active(Vector3 pos)
    {
        this.transform.position = pos;
        gameObject.active = true;
    }
}
