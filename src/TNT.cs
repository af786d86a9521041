/*
 * Explosive body that blows up once, either from a hard enough hit or from a neighbour's blast.
 * Blow plays its sound and effect, hides the sprite, disables the box collider and sets off nearby
 * TNT after a short delay. The Blowing coroutine then pulses a point effector's force up and down
 * before hiding the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TNT : MonoBehaviour
{
    /// <summary>
    /// A hit sets off the blast when its squared relative speed exceeds durable minus 0.5, e.g. 4.5
    /// with the default 5, which is a speed above about 2.12.
    /// </summary>
    [SerializeField] float durable = 5.0f;
    [SerializeField] float radius = 2.0f;
    [SerializeField] float maxForce = 20.0f;

    bool isExploded = false;

    Transform _transform;

    [SerializeField]
    PointEffector2D pointEffector;

    [SerializeField]
    GameObject tntSPrite;

    [SerializeField]
    CircleCollider2D collider;

    BoxCollider2D bc;

    public Rigidbody2D rb;

    void Start()
    {
        _transform = transform;

        rb = GetComponent<Rigidbody2D>();
        if (GameController.Instance.selectedLevelData.level >= 505)
        {
            rb.simulated = false;
            Invoke("Wake", 0.3f);
        }

        bc = GetComponent<BoxCollider2D>();

        collider = GetComponent<CircleCollider2D>();

        pointEffector = GetComponent<PointEffector2D>();

        // The circle collider takes the serialized radius; Blow reads its contacts to find
        // neighbouring TNT.
        collider.radius = radius;
        pointEffector.forceMagnitude = 0.0f;
        pointEffector.enabled = false;

        tntSPrite = transform.GetChild(0).gameObject;
    }

    void Wake()
    {
        rb.simulated = true;
    }

    public void Blow()
    {
        // isExploded lets Blow run only once, even when several neighbours or collisions call it.
        if (isExploded)
            return;

        isExploded = true;

        SoundManager.Instance.PlaySFX(SFX.explode, 0.6f);
        try
        {
            EffectManager.Instance.GetEffect(EffectType.TNT).Active(_transform.position);
        }
        catch { }

        pointEffector.enabled = true;

        StartCoroutine(Blowing());

        bc.enabled = false;

        tntSPrite.active = false;

        // At most 10 contacts are read. Each neighbouring TNT blows 0.1 s later, so the chain
        // spreads in steps.
        Collider2D[] cs = new Collider2D[10];

        int total = collider.GetContacts(cs);

        for (int i = 0; i < total; i++)
        {
            if (cs[i].CompareTag("TNT"))
            {
                cs[i].GetComponent<TNT>().DelayBlow(0.1f);
            }
        }
    }

    /// <summary>
    /// Turns the sprite child back on while hiding the object, so the TNT looks whole if it is
    /// shown again.
    /// </summary>
    public void Deactive()
    {
        gameObject.active = false;
        tntSPrite.active = true;
    }

    /// <summary>
    /// Force jumps to maxForce in one step (maxForce / 1), then falls by a twentieth per frame,
    /// e.g. 20, 19, down to 0 over about twenty frames. After that the effector is switched off and
    /// the object hidden.
    /// </summary>
    IEnumerator Blowing()
    {
        float force = 0.0f;
        while (force < maxForce)
        {
            force += maxForce / 1.0f;
            pointEffector.forceMagnitude = force;
            yield return new WaitForEndOfFrame();
        }

        force = maxForce;
        while (force > 0.0f)
        {
            force -= maxForce / 20.0f;
            pointEffector.forceMagnitude = force;
            yield return new WaitForEndOfFrame();
        }

        force = 0.0f;

        pointEffector.forceMagnitude = force;

        pointEffector.enabled = false;

        Deactive();
    }

    public void DelayBlow(float time)
    {
        Invoke("Blow", time);
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        if (isExploded)
            return;

        if (c.relativeVelocity.SqrMagnitude() > (durable - 0.5f))
        {
            Blow();
        }
    }
}
