/*
 * Paired teleport pad. A star box or non-cuttable block that enters is frozen, spun and pulled
 * onto the pad, shrunk and hidden, then handed to the linked pad. That pad shows it, launches it
 * along its own up axis and regrows it. Cuttable blocks are only bounced off. isChecking keeps
 * each pad to one object at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeleportPad : MonoBehaviour
{
    /// <summary>
    /// Set while this pad is pulling an object in or spitting one out; new arrivals are ignored
    /// meanwhile.
    /// </summary>
    bool isChecking = false;

    [SerializeField] TeleportPad other;

    Transform _transform;

    [SerializeField]
    Transform pos;

    Animator ani;
    void Start()
    {
        _transform = transform;
        ani = GetComponent<Animator>();
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (isChecking || !(c.CompareTag("Block") || c.CompareTag("StarBox"))) return;
        isChecking = true;

        StartCoroutine(DoCheck(c));
    }


    IEnumerator DoCheck(Collider2D c)
    {
        Block b = null;
        if (c.CompareTag("Block"))
        {
            b = c.GetComponent<Block>();
        }

        // Star boxes and non-cuttable blocks are teleported; a cuttable block takes the bounce
        // branch below.
        if (c.CompareTag("StarBox") || (b != null && !b.isCutable))
        {
            ani.SetTrigger("active");
            Rigidbody2D rb = c.GetComponent<Rigidbody2D>();
            // Making the body kinematic and zeroing its motion lets the coroutine move it by
            // transform without physics pushing back.
            rb.isKinematic = true;
            rb.velocity = Vector2.zero;
            rb.angularVelocity = 0.0f;

            float timer = 1.0f;

            Transform t = c.transform;

            SoundManager.Instance.PlaySFX(SFX.teleportScan, 0.4f);
            Vector3 rotateAngle = new Vector3(0, 0, 5.0f);
            // For one second the object turns 5 degrees per frame and closes 20% of its remaining
            // distance to pos each frame.
            while (timer > 0.0f)
            {
                t.localEulerAngles += rotateAngle;

                t.position = Vector3.Lerp(t.position, this.pos.position, 0.2f);
                timer -= Time.deltaTime;

                yield return null;
            }

            SoundManager.Instance.PlaySFX(SFX.teleportSuck, 0.6f);
            Vector3 newEulerAngle = new Vector3(0, 0, 360);
            // The z angle then eases toward 360 by 30% per frame until the reported angle passes
            // 359.
            while (t.localEulerAngles.z < 359)
            {
                t.localEulerAngles = Vector3.Lerp(t.localEulerAngles, newEulerAngle, 0.3f);
                timer -= Time.deltaTime;

                yield return null;
            }

            StartCoroutine(DoSuckIn(t));
        }
        else if (c.CompareTag("Block"))
        {
            Rigidbody2D rb = c.transform.GetComponent<Rigidbody2D>();
            // The velocity is mirrored about the pad's up axis: with up = (0,1), a velocity of
            // (2,-3) becomes (2,3). The pad is freed at once.
            rb.velocity = Vector2.Reflect(rb.velocity, _transform.up);
            isChecking = false;
            SoundManager.Instance.PlaySFX(SFX.teleportPulse, 0.34f);
        }
    }

    /// <summary>
    /// Shrinks the object toward a tenth of its scale at 25% per frame while drifting toward the
    /// pad, then pulls it in at 30% per frame. Positions are compared as local values, so the
    /// object and pad are taken to share a parent space.
    /// </summary>
    IEnumerator DoSuckIn(Transform t)
    {
        Vector3 defaultScale = t.localScale;
        Vector3 toScale = (defaultScale) / 10.0f;

        while (Mathf.Abs(t.localScale.x - toScale.x) > .05f)
        {
            t.localScale = Vector3.Lerp(t.localScale, toScale, 0.25f);
            t.localPosition = Vector3.Lerp(t.localPosition, _transform.localPosition, 0.005f);
            yield return null;
        }

        while (Vector3.Distance(t.localPosition, _transform.localPosition) > .05f)
        {
            t.localPosition = Vector3.Lerp(t.localPosition, _transform.localPosition, 0.3f);
            yield return null;
        }

        // The object is hidden and this pad freed before it goes to the linked pad, together with
        // its original scale.
        t.gameObject.SetActive(false);
        isChecking = false;
        Send(t, defaultScale);
    }

    public void Send(Transform t, Vector3 defaultScale)
    {
        other.Receive(t, defaultScale);
    }

    public void Receive(Transform t, Vector3 defaultScale)
    {
        StartCoroutine(DoReceive(t, defaultScale));
    }

    /// <summary>
    /// Sets isChecking on the receiving pad before the object appears on it, so that pad's trigger
    /// ignores the arrival; one frame passes before the spit-out.
    /// </summary>
    IEnumerator DoReceive(Transform t, Vector3 defaultScale)
    {
        isChecking = true;
        t.localPosition = _transform.localPosition;

        t.gameObject.SetActive(true);
        yield return null;

        StartCoroutine(DoSpitOut(t, defaultScale));
    }

    /// <summary>
    /// Gives the body back to physics, launches it with a 5-unit impulse along up, regrows it at
    /// 20% per frame, snaps it to its exact scale and keeps the pad closed another 0.8 s.
    /// </summary>
    IEnumerator DoSpitOut(Transform t, Vector3 defaultScale)
    {
        ani.SetTrigger("pulse");
        SoundManager.Instance.PlaySFX(SFX.teleportPulse, 0.5f);

        Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
        rb.isKinematic = false;
        rb.AddForce(_transform.up * 5f, ForceMode2D.Impulse);

        yield return null;

        while (Vector3.Distance(t.localScale, defaultScale) > .05f)
        {
            t.localScale = Vector3.Lerp(t.localScale, defaultScale, 0.2f);
            yield return null;
        }

        t.localScale = defaultScale;

        yield return new WaitForSeconds(0.8f);

        isChecking = false;
    }

    void Update()
    {

    }
}
