/*
 * Holds the hint and skip button animators and fires their Highlighted trigger to draw attention
 * to either button; Deactive just hides the object.
 */
using UnityEngine;
public class SnailInGame : MonoBehaviour
{
    [SerializeField]
    private Animator hintBtn;
    [SerializeField]
    private Animator skipBtn;

    void Start()
    {

    }
    public void Deactive()
    {
        gameObject.SetActive(false);
    }
    public void ShakeHint()
    {
        hintBtn.SetTrigger("Highlighted");
    }
    public void ShakeSkip()
    {
        skipBtn.SetTrigger("Highlighted");
    }
}
