/*
 * Casts a reflecting beam each frame and draws it with the LineRenderer. Update rebuilds the path
 * from the object's position along its right axis, bouncing off hit normals, and places a smoke
 * effect at the end of the path. Start sets up the line and the effect, and OnEnable and OnDisable
 * switch the effect on and off.
 */
using System;
using System.Collections.Generic;
using Thinksquirrel.WireframeTetrahedralization;
using UnityEngine;

public class Laser : MonoBehaviour
{
    private List<Vector3> points = new List<Vector3>();
    Transform _transform;
    LineRenderer lr;
    [SerializeField]
    Material lineMaterial;
    Vector2 reflectVector = Vector2.zero;
    Vector2 reflectPos = Vector2.zero;
    float length;
    float length2;
    Material mainColor;
    public BlockType type;
    [SerializeField]
    int bounceLimit = 10;
    Transform sparkleTransform;
    int bounce;
    // Use this for initialization
    void Start()
    {
        lr = GetComponent<LineRenderer>();
        _transform = transform;
        reflectPos = _transform.position;
        reflectVector = _transform.right;
        lr.sortingLayerName = "OnTop";
        lr.sortingOrder = 5;
        lr.SetWidth(0.05f, 0.05f);
        lr.useWorldSpace = true;
        int id = GameController.Instance.levelGenerator.selectedLevelMap.themeId;
        // The material is always the theme entry at Controller.hardestModeID.
        mainColor = Controller.Instance.themeMaterials[Controller.hardestModeID];
        lr.material = mainColor;
        try
        {
            sparkleTransform = EffectManager.Instance.GetEffect(EffectType.Smoke).transform;
            // The effect starts at (100, 0) and is moved to the beam's end on the first Update.
            sparkleTransform.GetComponent<ParticleFireWorkEffect>().Active(new Vector3(100, 0));
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }
    void Update()
    {
        points.Clear();
        bounce = 0;
        reflectPos = _transform.position;
        reflectVector = _transform.right;
        points.Add(reflectPos);
        Collider2D col = null;
        do
        {
            // The ray starts 0.1 units along its direction so it does not hit the surface it just
            // left, and it reaches at most 100 units.
            RaycastHit2D hit = Physics2D.Raycast(reflectPos + (reflectVector.normalized * 1 / 10), reflectVector, 100);
            col = hit.collider;
            // A ray that hits nothing ends the beam at the last hit, with no open-ended segment
            // drawn.
            if (col == null)
                break;
            points.Add(hit.point);
            bounce++;
            reflectVector = Vector2.Reflect(reflectVector, hit.normal);
            reflectPos = hit.point;
            if (col.CompareTag("StarBox"))
            {
                // The StarBox receives HitByLaser on every frame the beam reaches it.
                col.GetComponent<StarBox>().HitByLaser(this);
                break;
            }
            else if (col.CompareTag("Collector"))
            {
                break;
            }
            else if (col.CompareTag("Laser"))
            {
                // Hitting another laser drops that point, so the beam ends at the previous point
                // and the hit does not count as a bounce.
                points.Remove(hit.point);
                bounce--;
                break;
            }
        }
        while (!col.CompareTag("Collector") && bounce < bounceLimit);
        // points always holds the start, so this never indexes an empty list; without the sparkle
        // from Start only the beam is drawn.
        if (sparkleTransform != null)
        {
            sparkleTransform.localPosition = points[points.Count - 1];
        }
        Draw();
    }
    public void OnDisable()
    {
        try
        {
            // If the effect was never fetched, the resulting exception is caught and logged.
            sparkleTransform.GetComponent<ParticleFireWorkEffect>().Deactive();
        }
        catch(Exception e)
        {
            Debug.Log(e.ToString());
        }
    }
    public void OnEnable()
    {
        // On the first enable Start has not run yet, so the effect is null and is skipped.
        if (sparkleTransform != null)
        {
            sparkleTransform.GetComponent<ParticleFireWorkEffect>().Active(new Vector3(100, 0));
        }
    }
    public void Draw()
    {
        lr.SetVertexCount(points.Count);
        lr.SetPositions(points.ToArray());
    }
}
