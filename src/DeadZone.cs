/*
 * Colors a trigger zone's sprites from the theme materials, and destroys any Block or StarBox of
 * the same BlockType that enters it.
 */
using UnityEngine;

public class DeadZone : MonoBehaviour
{
    [SerializeField] private BlockType type;
    [SerializeField] private SpriteRenderer[] sr;
    Color mainColor;

    private void Start()
    {
        Init();
    }

    public void Init()
    {
        int themeID = GameController.Instance.levelGenerator.selectedLevelMap.themeId;

        // A typed zone uses the material at index type minus one, so the first BlockType after
        // None maps to material 0; an untyped zone uses the current level map's theme id instead.
        if (!type.Equals(BlockType.None))
        {
            mainColor = Controller.Instance.themeMaterials[(int)type - 1].color;
        }
        else
        {
            mainColor = Controller.Instance.themeMaterials[themeID].color;
        }

        for (int i = 0; i < sr.Length; i++)
        {
            sr[i].color = mainColor;
        }
    }

    public void OnTriggerEnter2D(Collider2D c)
    {
        // Only objects whose type matches this zone's are destroyed; errors while looking up or
        // destroying them are logged, not rethrown.
        if (c.CompareTag("Block"))
        {
            try
            {
                Block b = c.GetComponent<Block>();
                if (b.type.Equals(type))
                {
                    b.Destroy();
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.ToString());
            }
        }
        else if (c.CompareTag("StarBox"))
        {
            try
            {
                StarBox b = c.GetComponent<StarBox>();
                if (b.type.Equals(type))
                {
                    b.Destroy();
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.ToString());
            }
        }
    }
}
