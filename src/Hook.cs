/*
 * When this object enters a trigger tagged Block, Ground or StarBox, the first HingeJoint2D
 * connects to that collider's Rigidbody2D. Each later contact replaces the connected body.
 */
using DG.Tweening;
using UnityEngine;
using Thinksquirrel.WireframeTetrahedralization;

public class Hook : MonoBehaviour
{
    HingeJoint2D[] hingeJoint2D;
    void Start()
    {
        hingeJoint2D = GetComponents<HingeJoint2D>();
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Block") || collision.CompareTag("Ground") || collision.CompareTag("StarBox"))
        {
            Rigidbody2D rb = collision.GetComponent<Rigidbody2D>();
            hingeJoint2D[0].connectedBody = rb;
        }
    }
}
