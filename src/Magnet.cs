/*
 * Trigger that stops any entering Block- or Ground-tagged body and makes it kinematic, holding it
 * in place.
 */
using UnityEngine;

public class Magnet : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Block") || collision.CompareTag("Ground"))
        {
            Rigidbody2D rb = collision.GetComponent<Rigidbody2D>();
            rb.velocity = Vector2.zero;
            rb.isKinematic = true;
        }
    }
}
