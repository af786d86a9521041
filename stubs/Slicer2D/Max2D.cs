// Stand-in for the Slicer2D library's immediate-mode line drawing (Max2D); nothing is drawn, settings are kept.
using System.Collections.Generic;
using UnityEngine;

public static class Max2D
{
    public static bool border;
    public static bool smooth;
    public static float lineWidth = 1f;
    public static Color color = Color.white;

    public static void SetBorder(bool value)
    {
        border = value;
    }

    public static void SetSmooth(bool value)
    {
        smooth = value;
    }

    public static void SetLineWidth(float value)
    {
        lineWidth = value;
    }

    public static void SetColor(Color value)
    {
        color = value;
    }

    /// <summary>
    /// None of the Draw methods in this stub draws anything, whereas Slicer2D's Max2D renders the
    /// lines.
    /// </summary>
    public static void DrawLine(Vector2f a, Vector2f b, float z)
    {
    }

    public static void DrawLineSquare(Vector2f center, float size, float z)
    {
    }

    public static void DrawStrippedLine(List<Vector2f> points, float step, float z, bool full)
    {
    }
}
