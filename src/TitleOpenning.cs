/*
 * Sound hooks for the title sequence: BlinkSFX plays a quiet blink and CutSFX a loud slice.
 */
using UnityEngine;

public class TitleOpenning : MonoBehaviour
{

    [SerializeField]
    Transform scrollView;
    void Start()
    {

    }

    public void BlinkSFX()
    {
        if (scrollView != null)
        {
            // With a scroll view assigned, the blink plays only while its local y is below 317;
            // without one it always plays.
            if (scrollView.localPosition.y < 317.0f)
            {
                SoundManager.Instance.PlaySFX(SFX.blink, 0.1f);
            }
        }
        else
        {
            SoundManager.Instance.PlaySFX(SFX.blink, 0.1f);
        }
    }

    public void CutSFX()
    {
        SoundManager.Instance.PlaySFX(SFX.slice, 0.9f);
    }
}
