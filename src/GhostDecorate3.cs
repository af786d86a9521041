using UnityEngine;

public class GhostDecorate3 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void PlaySFX()
    {
        SoundManager.Instance.PlaySFX(SFX.ghostPassBy, 0.4f);
    }

    public void PlaySpriseSFX()
    {
        SoundManager.Instance.PlaySFX(SFX.suprise, 0.3f);
    }

    public void Deactive()
    {
        gameObject.active = false;
    }
}
