/*
 * Turns a mouse drag into a straight cut across 2D objects. LateUpdate reads the mouse each frame:
 * a press fixes the start point, holding moves the end point and the on-screen pointers, and
 * release triggers the cut. The cut only runs if the current level allows another slice; otherwise
 * a warning is shown. While dragging, OnRenderObject draws the line with square end markers.
 * LinearSlice cuts every object the line crosses, tells the game a slice happened, and can push
 * the new pieces along the cut's direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class Slicer2DLinearController : MonoBehaviour {
        public float zPosition = 0f;
        public bool addForce = true;
        public float addForceAmount = 5f;
        public bool drawSlicer = true;
        public float lineWidth = 1f;
        public Color slicerColor = Color.black;
        private Pair2f linearPair = Pair2f.Zero();
        private List<Pair2f> linearEvents = new List<Pair2f>();
        private bool mouseDown = false;
        public void OnRenderObject () {
            if (!drawSlicer) {
                return;
            }
            if (mouseDown) {
                Max2D.SetBorder(true);
                Max2D.SetSmooth(true);
                Max2D.SetLineWidth(lineWidth * 0.5f);
                Max2D.SetColor(slicerColor);
                Max2D.DrawLineSquare(linearPair.A, 0.5f, zPosition);
                Max2D.DrawLineSquare(linearPair.B, 0.5f, zPosition);
                Max2D.DrawLine(linearPair.A, linearPair.B, zPosition);
            }
        }
        public void LateUpdate () {
            // Cleared every frame, so it only ever holds the pair added on the frame the button
            // was released.
            linearEvents.Clear();
            // The screen point is turned into a world point, and the cast to Vector2 drops z.
            Vector2f mousePos = new Vector2f((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition));
            if (Input.GetMouseButtonDown(0)) {
                linearPair.A.Set(mousePos);
                GameController.Instance.ui.startPosPointer.gameObject.active = GameController.Instance.ui.endPosPointer.gameObject.active = true;
            }
            if (Input.GetMouseButton(0)) {
                linearPair.B.Set(mousePos);
                mouseDown = true;
                GameController.Instance.ui.UpdatePointer(linearPair.A.Get(), linearPair.B.Get());
            }
            // Fires once on the first frame after release, because mouseDown is cleared right
            // away.
            if (mouseDown && !Input.GetMouseButton(0)) {
                mouseDown = false;
                if (GameController.Instance.levelGenerator.selectedLevelMap.CanSlice()) {
                    LinearSlice(linearPair);
                } else {
                    GameController.Instance.ui.MaxWarning();
                }
                linearEvents.Add(linearPair);
            }
        }
        private void LinearSlice ( Pair2f slice ) {
            List<Slice2D> slicesResult = Slicer2D.LinearSliceAll(slice, null);
            if (slicesResult.Count > 0) {
                // Only counts as a slice when at least one object was actually cut.
                GameController.Instance.DoSlice();
            }
            if (addForce) {
                // One angle taken from the two ends, so every piece is pushed in the same
                // direction.
                float sliceAngle = Vector2f.Atan2(slice.B, slice.A);
                foreach ( Slice2D sliceResult in slicesResult ) {
                    foreach ( GameObject obj in sliceResult.gameObjects ) {
                        Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();
                        if (rb) {
                            foreach ( Vector2f collisionPoint in sliceResult.collisions ) {
                                // Applied once per collision point for each piece with a
                                // Rigidbody2D, so a piece cut at two points gets two pushes; with
                                // addForceAmount 5 and angle 0 each push is (5, 0).
                                rb.AddForceAtPosition(new Vector2(Mathf.Cos(sliceAngle) * addForceAmount, Mathf.Sin(sliceAngle) * addForceAmount), collisionPoint.Get());
                            }
                        }
                    }
                }
            }
        }
}
