/*
 * Plays the spring sound and its Active animation whenever a Block or StarBox collides with it;
 * the animator is cached at Start.
 */
using UnityEngine;

public class SpringController : MonoBehaviour
{
    private Animator ani;
    void Start()
    {
        ani = GetComponent<Animator>();
    }

    private void OnCollisionEnter2D(Collision2D collision){
        if(collision.collider.CompareTag("Block") || collision.collider.CompareTag("StarBox")){
            SoundManager.Instance.PlaySFX(SFX.spring,0.5f);
            ani.SetTrigger("Active");
        }
    }
}
