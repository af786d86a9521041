// Stand-in for the Slicer2D library's polygon helpers (Polygon, PolygonGenerator2D).
using System.Collections.Generic;
using UnityEngine;

public class Polygon
{
    public enum ColliderType
    {
        None,
        Box,
        Circle,
        Polygon
    }

    public List<Vector2> points;

    public Polygon(List<Vector2> points)
    {
        this.points = points;
    }

    public static ColliderType GetColliderType(GameObject obj)
    {
        if (obj.GetComponent<PolygonCollider2D>() != null)
        {
            return ColliderType.Polygon;
        }
        if (obj.GetComponent<BoxCollider2D>() != null)
        {
            return ColliderType.Box;
        }
        return obj.GetComponent<CircleCollider2D>() != null ? ColliderType.Circle : ColliderType.None;
    }

    public static List<Vector2> GetListFromCollider(GameObject obj)
    {
        List<Vector2> list = new List<Vector2>();
        switch (GetColliderType(obj))
        {
            case ColliderType.Polygon:
                PolygonCollider2D pc = obj.GetComponent<PolygonCollider2D>();
                list.AddRange(System.Array.ConvertAll(pc.points, p => p + pc.offset));
                break;
            case ColliderType.Box:
                BoxCollider2D box = obj.GetComponent<BoxCollider2D>();
                Vector2 h = box.size / 2f;
                list.Add(box.offset + new Vector2(-h.x, -h.y));
                list.Add(box.offset + new Vector2(h.x, -h.y));
                list.Add(box.offset + new Vector2(h.x, h.y));
                list.Add(box.offset + new Vector2(-h.x, h.y));
                break;
            case ColliderType.Circle:
                CircleCollider2D circle = obj.GetComponent<CircleCollider2D>();
                for (int i = 0; i < 24; i++)
                {
                    float a = i * Mathf.PI * 2f / 24;
                    list.Add(circle.offset + new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * circle.radius);
                }
                break;
        }
        return list;
    }

    public static Polygon CreateFromCollider(GameObject obj)
    {
        return new Polygon(GetListFromCollider(obj));
    }

    public float GetArea()
    {
        float sum = 0f;
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 a = points[i];
            Vector2 b = points[(i + 1) % points.Count];
            sum += a.x * b.y - b.x * a.y;
        }
        return Mathf.Abs(sum) / 2f;
    }

    public bool PointInPoly(Vector2 p)
    {
        bool inside = false;
        for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
        {
            Vector2 a = points[i];
            Vector2 b = points[j];
            if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
            {
                inside = !inside;
            }
        }
        return inside;
    }
}

public static class PolygonGenerator2D
{
    /// <summary>
    /// No mesh is built in this stub; it only adds a MeshRenderer when one is missing, unlike
    /// Slicer2D, which builds the mesh from the polygon.
    /// </summary>
    public static void GenerateMesh(GameObject obj, Polygon polygon, Vector2 scale, Vector2 offset)
    {
        if (obj.GetComponent<MeshRenderer>() == null)
        {
            obj.AddComponent<MeshRenderer>();
        }
    }
}
