/*
 * A one-shot pressure button: the first Block or StarBox collision plays its animation, calls
 * Active on each linked object's IOnButtonActivated, and plays a sound.
 */
using UnityEngine;

public class DoorButton : MonoBehaviour
{
    private Animator ani;
    [SerializeField] private GameObject[] obj;
    private IOnButtonActivated[] listenner;
    private bool active = false;
    [SerializeField] SpriteRenderer sr;
    [SerializeField] BlockType type;

    // Use this for initialization
    private void Start()
    {
        ani = GetComponent<Animator>();
        // Listeners are resolved once in Start, one slot per entry in obj, in the same order.
        listenner = new IOnButtonActivated[obj.Length];
        for (int i = 0; i < obj.Length; i++)
        {
            listenner[i] = obj[i].GetComponent<IOnButtonActivated>();
        }

        int themeID = GameController.Instance.levelGenerator.selectedLevelMap.themeId;
        
        // Typed buttons use the theme material at index type minus one; untyped ones use the level
        // map's theme id.
        if (!type.Equals(BlockType.None))
        {
            sr.color = Controller.Instance.themeMaterials[((int)type) - 1].color;
        }
        else
        {
            sr.color = Controller.Instance.themeMaterials[themeID].color;
        }
    }

    public void OnCollisionEnter2D(Collision2D c)
    {
        if (!active)
        {
            if (c.collider.CompareTag("Block") || c.collider.CompareTag("StarBox"))
            {
                ani.SetTrigger("Active");
                for (int i = 0; i < listenner.Length; i++)
                {
                    listenner[i].Active();
                }
                // Setting active after notifying makes every later collision do nothing for this
                // component.
                active = true;
                SoundManager.Instance.PlaySFX(SFX.button2, 0.4f);
            }
        }
    }
}
