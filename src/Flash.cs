/*
 * Briefly flashes an image: Active enables it and runs a coroutine that snaps it transparent,
 * fades it in over 0.2 s, holds, fades it out and disables it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class Flash : MonoBehaviour
{
    public static Flash Instance;
    [SerializeField] Image flashImage;

	// Use this for initialization
	void Start () {
        Instance = this;
	}

    public void Active()
    {
        flashImage.gameObject.active = true;
        StartCoroutine(DoFlash());
    }

    IEnumerator DoFlash()
    {
        flashImage.CrossFadeAlpha(0, 0, true);
        yield return null;
        flashImage.CrossFadeAlpha(1, 0.2f, true);
        yield return new WaitForSeconds(0.3f);
        // A garbage collection is forced mid-flash, between fading in and fading out.
        GC.Collect();
        flashImage.CrossFadeAlpha(0, 0.2f, true);
        yield return new WaitForSeconds(0.2f);
        Deactive();
    }

    public void Deactive()
    {
        flashImage.gameObject.active = false;
    }
}
