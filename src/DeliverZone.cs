/*
 * Tints a zone's first child sprite half-transparent, using the given color or, for a typed zone,
 * its matching theme material.
 */
using UnityEngine;

public class DeliverZone : MonoBehaviour
{
    public BlockType type;
    SpriteRenderer[] sr;

    private void Start()
    {
    }

    public void SetUp(Color c)
    {
        sr = GetComponentsInChildren<SpriteRenderer>();
        GetComponentInChildren<BoxCollider2D>().isTrigger = true;
        if (!type.Equals(BlockType.None))
        {
            c = Controller.Instance.themeMaterials[((int)type) - 1].color;
        }
        c.a = 0.5f;

        sr[0].color = c;
    }
}
