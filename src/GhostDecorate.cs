/*
 * Each time the object is enabled there is a 30% chance that its first child is shown and a
 * pass-by sound is played; otherwise the child is hidden.
 */
using UnityEngine;

public class GhostDecorate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        
        if (Random.Range(0f, 1f) < 0.3f)
        {
           
            transform.GetChild(0).gameObject.active = true;

            SoundManager.Instance.PlaySFX(SFX.ghostPassBy, 0.7f);
        }
        else
        {
            transform.GetChild(0).gameObject.active = false;
        }
    }

    public void Deactive()
    {
        gameObject.active = false;
    }
}
