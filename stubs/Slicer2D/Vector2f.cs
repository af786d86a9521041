// Stand-in for the Slicer2D library's mutable point and segment types (Vector2f, Pair2f).
using UnityEngine;

public class Vector2f
{
    private float x;
    private float y;

    public Vector2f(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2f(Vector2 v) : this(v.x, v.y)
    {
    }

    public float GetX()
    {
        return x;
    }

    public float GetY()
    {
        return y;
    }

    public Vector2 Get()
    {
        return new Vector2(x, y);
    }

    public void Set(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public void Set(Vector2f v)
    {
        Set(v.x, v.y);
    }

    public static float Distance(Vector2f a, Vector2f b)
    {
        return Mathf.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    public static float Atan2(Vector2f a, Vector2f b)
    {
        return Mathf.Atan2(a.y - b.y, a.x - b.x);
    }
}

public class Pair2f
{
    public Vector2f A;
    public Vector2f B;

    public Pair2f(Vector2f a, Vector2f b)
    {
        A = a;
        B = b;
    }

    public static Pair2f Zero()
    {
        return new Pair2f(new Vector2f(0f, 0f), new Vector2f(0f, 0f));
    }
}
