// Stand-in for the Slicer2D library's sliceable component (Slicer2D) and its slice result (Slice2D).
using System.Collections.Generic;
using UnityEngine;

public class Slicer2D : MonoBehaviour
{
    /// <summary>
    /// Only Layer1 and Layer8 exist here, while Slicer2D defines every layer from Layer1 through
    /// Layer8.
    /// </summary>
    public enum SlicingLayer
    {
        Layer1,
        Layer8
    }

    public SlicingLayer slicingLayer = SlicingLayer.Layer1;
    public Material material;

    public void Initialize()
    {
        PolygonGenerator2D.GenerateMesh(gameObject, Polygon.CreateFromCollider(gameObject), Vector2.one, Vector2.zero);
        GetComponent<MeshRenderer>().material = material;
    }

    public static List<Slice2D> LinearSliceAll(Pair2f slice, SlicingLayer? layer)
    {
        List<Slice2D> result = new List<Slice2D>();
        foreach (Slicer2D s in FindObjectsOfType<Slicer2D>())
        {
            if (s.enabled && s.slicingLayer == (layer ?? SlicingLayer.Layer1))
            {
                Slice2D r = s.LinearSlice(slice.A.Get(), slice.B.Get());
                if (r != null)
                {
                    result.Add(r);
                }
            }
        }
        return result;
    }

    private Slice2D LinearSlice(Vector2 a, Vector2 b)
    {
        List<Vector2> world = Polygon.GetListFromCollider(gameObject).ConvertAll(p => (Vector2)transform.TransformPoint(p));
        Slice2D result = new Slice2D();
        List<Polygon> pieces = Split(new Polygon(world), a, b, result.collisions);
        if (pieces == null)
        {
            return null;
        }
        float total = 0f;
        foreach (Polygon piece in pieces)
        {
            total += piece.GetArea();
        }
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        foreach (Polygon piece in pieces)
        {
            GameObject copy = Instantiate(gameObject, transform.parent);
            copy.name = name;
            PolygonCollider2D pc = copy.GetComponent<PolygonCollider2D>();
            if (pc == null)
            {
                Collider2D old = (Collider2D)copy.GetComponent<BoxCollider2D>() ?? copy.GetComponent<CircleCollider2D>();
                pc = copy.AddComponent<PolygonCollider2D>();
                pc.isTrigger = old.isTrigger;
                old.enabled = false;
                Destroy(old);
            }
            pc.points = piece.points.ConvertAll(p => (Vector2)copy.transform.InverseTransformPoint(p) - pc.offset).ToArray();
            if (body != null)
            {
                copy.GetComponent<Rigidbody2D>().mass = body.mass * piece.GetArea() / total;
            }
            result.gameObjects.Add(copy);
        }
        Destroy(gameObject);
        return result;
    }

    private static List<Polygon> Split(Polygon poly, Vector2 a, Vector2 b, List<Vector2f> hits)
    {
        int n = poly.points.Count;
        Vector2 d = b - a;
        List<float[]> cross = new List<float[]>();
        for (int i = 0; i < n; i++)
        {
            Vector2 e = poly.points[(i + 1) % n] - poly.points[i];
            Vector2 w = poly.points[i] - a;
            float den = d.x * e.y - d.y * e.x;
            float t = (w.x * e.y - w.y * e.x) / den;
            float u = (w.x * d.y - w.y * d.x) / den;
            if (Mathf.Abs(den) > 1e-9f && t >= 0f && t <= 1f && u >= 0f && u < 1f)
            {
                cross.Add(new float[] { i, u, t });
            }
        }
        if (n < 3 || cross.Count < 2 || cross.Count % 2 == 1 || poly.PointInPoly(a))
        {
            return null;
        }
        cross.Sort((x, y) => x[2].CompareTo(y[2]));
        List<Vector2> ring = new List<Vector2>();
        List<int> crossAt = new List<int>();
        int[] ringOf = new int[cross.Count];
        for (int i = 0; i < n; i++)
        {
            ring.Add(poly.points[i]);
            crossAt.Add(-1);
            List<int> here = new List<int>();
            for (int c = 0; c < cross.Count; c++)
            {
                if ((int)cross[c][0] == i)
                {
                    here.Add(c);
                }
            }
            here.Sort((x, y) => cross[x][1].CompareTo(cross[y][1]));
            foreach (int c in here)
            {
                ringOf[c] = ring.Count;
                ring.Add(a + d * cross[c][2]);
                crossAt.Add(c);
            }
        }
        for (int c = 0; c < cross.Count; c++)
        {
            hits.Add(new Vector2f(ring[ringOf[c]]));
        }
        int m = ring.Count;
        List<Polygon> pieces = new List<Polygon>();
        bool[] used = new bool[m];
        for (int start = 0; start < m; start++)
        {
            if (used[start] || crossAt[start] >= 0)
            {
                continue;
            }
            List<Vector2> piece = new List<Vector2>();
            int k = start;
            do
            {
                piece.Add(ring[k]);
                used[k] = true;
                if (crossAt[k] >= 0)
                {
                    k = ringOf[crossAt[k] ^ 1];
                    piece.Add(ring[k]);
                    used[k] = true;
                }
                k = (k + 1) % m;
            }
            while (k != start && piece.Count <= m);
            pieces.Add(new Polygon(piece));
        }
        return pieces;
    }
}

public class Slice2D
{
    public List<GameObject> gameObjects = new List<GameObject>();
    public List<Vector2f> collisions = new List<Vector2f>();
}
