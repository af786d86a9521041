/*
 * Makes a ground object take its material's look when it starts. Without a SpriteRenderer it
 * builds a mesh from its 2D collider's polygon and applies the material; with one it only tints
 * the sprite with the material's colour.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{
    private Polygon.ColliderType colliderType;

    public Material material;

    // Start is called before the first frame update
    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {

        SpriteRenderer spr = GetComponent<SpriteRenderer>();

        if (spr == null)
        {
            colliderType = Polygon.GetColliderType(this.gameObject);

            Polygon.GetListFromCollider(this.gameObject);
            PolygonGenerator2D.GenerateMesh(this.gameObject, Polygon.CreateFromCollider(this.gameObject), new Vector2(1f, 1f), Vector2.zero);

            GetComponent<MeshRenderer>().material = material;
        }
        else
        {
            spr.color = material.color;
        }
    }
}
