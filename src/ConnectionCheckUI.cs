/*
 * Shows a waiting pop-up whose text cycles through zero to three dots every half second while it
 * is shown. Active plays the open sound, shows the object and starts the cycle. Back plays the
 * close sound and fires the Animator's Close trigger. Deactive hides the object and ends the
 * cycle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class ConnectionCheckUI : MonoBehaviour
{
    [SerializeField]
    Text text;
    bool isAnimating = false;
    public void Deactive()
    {
        isAnimating = false;
        gameObject.active = false;
    }
    IEnumerator Animate()
    {
        isAnimating = true;
        // Both conditions are checked only after a full seven-step pass of 3.5 seconds, so
        // Deactive ends the loop only when the current pass finishes.
        while (gameObject.activeSelf && isAnimating)
        {
            text.text = "Please wait";
            yield return new WaitForSeconds(0.5f);
            text.text = "Please wait.";
            yield return new WaitForSeconds(0.5f);
            text.text = "Please wait..";
            yield return new WaitForSeconds(0.5f);
            text.text = "Please wait...";
            yield return new WaitForSeconds(0.5f);
            text.text = "Please wait..";
            yield return new WaitForSeconds(0.5f);
            text.text = "Please wait.";
            yield return new WaitForSeconds(0.5f);
            text.text = "Please wait";
            yield return new WaitForSeconds(0.5f);
        }
        isAnimating = false;
    }
    public void Active()
    {
        SoundManager.Instance.PlaySFX(SFX.popUpOpen);
        gameObject.active = true;
        StartCoroutine(Animate());
    }
    public void Back()
    {
        // This does not deactivate the object, so IsActive stays true until Deactive runs.
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose);
    }
    public bool IsActive()
    {
        return gameObject.active;
    }
    public void OnBack() {
        Back();
    }
    public void Close() {
        if (IsActive()){
            Back();
        }
    }
}
