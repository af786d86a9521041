/*
 * Checks Slicer2D.LinearSliceAll on boxes built in code: which segments cut, which layers get cut,
 * and how a cut box's area and mass are shared between its two pieces.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The slicing replacement's cut, as the slice input uses it.
/// </summary>
public class SliceTests
{
    /// <summary>
    /// Each box is 2 by 1 with mass 4, centred on at and on the given slicing layer.
    /// </summary>
    static Slicer2D Box(Vector3 at, Slicer2D.SlicingLayer layer)
    {
        GameObject go = new GameObject("Block");
        go.transform.position = at;
        go.AddComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
        go.AddComponent<Rigidbody2D>().mass = 4f;
        Slicer2D s = go.AddComponent<Slicer2D>();
        s.slicingLayer = layer;
        return s;
    }

    static List<Slice2D> Slice(float x1, float y1, float x2, float y2)
    {
        // A frame runs after the slice so its changes, such as the cut block's removal, are in
        // place before the checks.
        List<Slice2D> slices = Slicer2D.LinearSliceAll(new Pair2f(new Vector2f(x1, y1), new Vector2f(x2, y2)), null);
        Engine.RunFrame(0.02f);
        return slices;
    }

    [Fact]
    public void ASegmentAcrossCutsOnlyLayerOneIntoTwoPiecesThatShareAreaAndMass()
    {
        Play.NewDataFolder();
        Slicer2D block = Box(Vector3.zero, Slicer2D.SlicingLayer.Layer1);
        Slicer2D wall = Box(new Vector3(3f, 1f), Slicer2D.SlicingLayer.Layer8);
        // A segment along y 2 misses the block, which spans y -0.5 to 0.5, and one ending at the
        // centre doesn't cross it, so neither cuts.
        Assert.Empty(Slice(-2f, 2f, 2f, 2f));
        Assert.Empty(Slice(-2f, 0f, 0f, 0f));
        Assert.True(block);

        // The segment rises 0.25 per unit, giving y -0.05 at x -1 and 0.45 at x 1, so 0.7 × 2 =
        // 1.4 lies below and 0.6 above, with masses 4 × 0.3 = 1.2 and 2.8; it also crosses the
        // Layer8 wall, which stays whole.
        Slice2D cut = Assert.Single(Slice(-2f, -0.3f, 5f, 1.45f));
        Assert.False(block);
        Assert.True(wall);
        Assert.Equal(2, cut.collisions.Count);
        float[] areas = cut.gameObjects.Select(g => Polygon.CreateFromCollider(g).GetArea()).OrderBy(a => a).ToArray();
        float[] masses = cut.gameObjects.Select(g => g.GetComponent<Rigidbody2D>().mass).OrderBy(m => m).ToArray();
        Assert.Equal(new[] { 0.6f, 1.4f }, areas.Select(a => (float)System.Math.Round(a, 2)));
        Assert.Equal(new[] { 1.2f, 2.8f }, masses.Select(m => (float)System.Math.Round(m, 2)));
        // The pieces carry no BoxCollider2D.
        Assert.All(cut.gameObjects, g => Assert.False(g.GetComponent<BoxCollider2D>()));
    }
}
