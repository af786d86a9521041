/*
 * A star variant that reacts only to a Block of its own type entering its trigger, and only once.
 * It then stops its moving platform, plays its animation, rises with a sound for 2 s after a 0.8 s
 * delay and deactivates. The level map is asked to check its state 0.8 s after the hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ghost : Star
{
    public override void Pop()
    {
        StartCoroutine(FlyUp());
        GetComponent<MoveablePlatform>().Stop();
        GetComponent<Animator>().SetTrigger("Active");
    }

    IEnumerator FlyUp()
    {
        yield return new WaitForSeconds(0.8f);
        

        // Added once per frame rather than scaled by time, so the height reached in the 2 s
        // depends on the frame rate.
        Vector3 riseStep = new Vector3(0f, 0.034f);

        float timer = 2f;

        SoundManager.Instance.PlaySFX(SFX.ghost, 1f);

        while (timer > 0)
        {
            timer -= Time.deltaTime;

            _transform.localPosition += riseStep;

            yield return null;
        }

        Deactive();
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        // isActivated makes later matching blocks do nothing.
        if(!isActivated)
        {
            if (collision.CompareTag("Block"))
            {
                if (collision.GetComponent<Block>().type == type)
                {
                    isActivated = true;
                    Pop();
                    Invoke("Check", 0.8f);
                }
            }
        }


    }

    /// <summary>
    /// Any exception from the lookup or the check, such as having no LevelMap parent, is only
    /// logged.
    /// </summary>
    void Check()
    {
        try
        {
            _transform.GetComponentInParent<LevelMap>().Check();
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }
}
