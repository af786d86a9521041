// Stand-in for the Slicer2D library's collider outline renderer (ColliderLineRenderer2D); nothing is drawn.
using UnityEngine;

public class ColliderLineRenderer2D : MonoBehaviour
{
}
