/*
 * Animates a hint stroke between two endpoint children of one child of this object. Init reads
 * child `index`, takes its first two children as endpoints, and caches their positions, the unit
 * direction and a frame count. Show and Hide switch drawing on and off. While shown, Update slides
 * pointC from pointA along that direction and moves an optional pointer child with it, and
 * OnRenderObject uses Max2D to draw a line from pointA toward pointC. Init must run before Show,
 * because Update and OnRenderObject use the points list and the pointC it creates.
 */
using System;
using System.Collections.Generic;
using Thinksquirrel.WireframeTetrahedralization;
using UnityEngine;
using UnityEngine.UI;
public class Hint : MonoBehaviour
{
    [SerializeField]
    public Vector2f pointA;
    [SerializeField]
    public Vector2f pointB;
    [SerializeField]
    GameObject indexA;
    [SerializeField]
    GameObject indexB;
    [SerializeField]
    GameObject pA;
    [SerializeField]
    GameObject pB;
    /// <summary>
    /// Moving end of the drawn stroke. It is built as a new Vector2f from pointA's value, so moving
    /// it leaves pointA unchanged.
    /// </summary>
    Vector2f pointC;
    List<Vector2f> points;
    Vector2 direction;
    [SerializeField]
    Transform pointer;
    [SerializeField]
    bool isUsingPointer;
    [SerializeField]
    bool isTutorial;
    [SerializeField]
    bool isUsingIndex;
    int count;
    [SerializeField]
    bool isShown = false;
    public int index;
    bool isInit = false;
    public Vector3 hintPosition;
    //delay
    int t;
    /// <summary>
    /// Seconds left before Update checks the mouse. Active sets it back to 1.
    /// </summary>
    float timer = 1f;
    bool isMouseDown = false;
    void Awake()
    {
        // Init is public, so a caller may have run it already. isInit keeps Awake from building
        // the state a second time.
        if (isInit)
            return;
        Init();
    }
    public void Init()
    {
        points = new List<Vector2f>();

        try
        {
            pA = transform.GetChild(index).GetChild(0).gameObject;
            pB = transform.GetChild(index).GetChild(1).gameObject;
            Transform gcT = GameController.Instance.transform;
            // Both endpoints are stored relative to the GameController object's local position.
            // The pointer's localPosition is later set straight from pointC, which starts at this
            // point.
            pointA = new Vector2f(pA.transform.position - gcT.localPosition);
            pointB = new Vector2f(pB.transform.position - gcT.localPosition);
            direction = new Vector2(pointB.GetX() - pointA.GetX(), pointB.GetY() - pointA.GetY());
            direction = direction.normalized;
            // Update moves pointC 0.05 units per frame, so distance * 2 / 0.1 frames reach pointB
            // and 8 more frames carry it 0.4 units past. For a distance of 1 that is 20 + 8 = 28
            // frames before it snaps back.
            count = (int)(Vector2f.Distance(pointB, pointA) * 2 / 0.1f) + 8;
            pointC = new Vector2f(pointA.Get());
            try
            {
                // The pointer is optional. Only a last child whose name contains "Pointer" counts,
                // and a transform with no children falls into the empty catch.
                if (transform.GetChild(transform.childCount - 1).gameObject.name.Contains("Pointer"))
                {
                    pointer = transform.GetChild(transform.childCount - 1);
                    isUsingPointer = true;
                }
            }
            catch { }
            if (!isUsingIndex)
            {
                try
                {
                    pA.GetComponent<SpriteRenderer>().enabled = false;
                    pB.GetComponent<SpriteRenderer>().enabled = false;
                }
                catch { }
            }
            else
            {
                try
                {
                    // Both markers show the one-based hint number, so index 0 shows "1". They stay
                    // hidden until Show, and each is moved 0.125 units outward along the stroke.
                    pA.GetComponentInChildren<TextMesh>().text = (index + 1) + "";
                    pB.GetComponentInChildren<TextMesh>().text = (index + 1) + "";
                    pA.SetActive(false);
                    pB.SetActive(false);
                    pA.transform.localPosition -= new Vector3(direction.x, direction.y) / 8f;
                    pB.transform.localPosition += new Vector3(direction.x, direction.y) / 8f;
                }
                catch { }
            }
            float y1 = pA.transform.position.y;
            float y2 = pB.transform.position.y;
            // Both branches give the midpoint (y1 + y2) / 2, so y1 = 4 and y2 = 2 give 3. The
            // positions are read after the index markers were moved.
            hintPosition = new Vector3(0f, y1 > y2 ? y1 - (y1 - y2) / 2f : y2 - (y2 - y1) / 2f);
        }
        catch(Exception e)
        {
            // Any failure disables the component, so Update stops running. isInit is still set, so
            // Awake does not retry.
            enabled = false;
            Debug.Log(e.ToString());
        }
        isInit = true;
    } 
    public void Active()
    {
        // Resetting the timer gives a one-second grace before a mouse press can hide the pointer.
        gameObject.active = true;
        timer = 1f;
    }
    public void Deactive()
    {
        gameObject.active = false;
    }
    public void Show()
    {
        if (isShown)
            return;
        isShown = true;
        if (isUsingIndex)
        {
            pA.SetActive(true);
            pB.SetActive(true);
        }
    }
    public void Hide()
    {
        if (!isShown)
            return;
        isShown = false;
        if (isUsingIndex)
        {
            pA.SetActive(false);
            pB.SetActive(false);
        }
    }
    void Update()
    {
        if (!isShown)
            return;
        if (t < count)
        {
            // Movement is counted per frame, not per second, so the stroke speed follows the frame
            // rate.
            pointC.Set(pointC.GetX() + direction.x * 0.1f / 2f, pointC.GetY() + direction.y * 0.1f / 2f);
            t++;
        }
        else
        {
            // After count frames the cycle restarts from pointA.
            t = 0;
            pointC.Set(pointA.GetX(), pointA.GetY());
        }
        if (isUsingPointer)
        {
            pointer.localPosition = pointC.Get();
        }
        if (timer > 0f)
        {
            timer -= Time.deltaTime;
            return;
        }
        if (!isTutorial)
        {
            // The first press after the grace period hides the pointer for good. isMouseDown is
            // never cleared here, so later presses do nothing.
            if (!isMouseDown)
            {
                if (Input.GetMouseButton(0))
                {
                    timer = 1f;
                    isMouseDown = true;
                    isUsingPointer = false;
                    try
                    {
                        pointer.gameObject.active = false;
                    }
                    catch { }
                }
            }
        }
        else
        {
            // In tutorial mode the first release ends tutorial mode, so only a later press can
            // hide the pointer.
            if (Input.GetMouseButtonUp(0))
            {
                isTutorial = false;
            }
        }
    }

    float zPosition = -6f;
    public void OnRenderObject()
    {
        if (!isShown)
            return;
        Vector2f startPos = pointA;
        Vector2f endPos = pointC;
        Max2D.SetBorder(false);
        Max2D.SetSmooth(true);
        Max2D.SetLineWidth(0.3f);
        // This local count shadows the animation field. Samples are 0.2 units apart starting at
        // pointA, so a distance of 1 gives 5 samples at 0, 0.2, 0.4, 0.6 and 0.8.
        int count = (int)(Vector2f.Distance(endPos, startPos)/0.2f);
        points.Clear();
        Vector2f point = null;
        for (int i = 0; i < count; i++)
        {
            point = new Vector2f(new Vector2(startPos.GetX() + direction.x * 0.2f * i, startPos.GetY() + direction.y * 0.2f * i));
            points.Add(point);
        }
        Max2D.SetLineWidth(0.3f);
        Max2D.SetColor(Color.white);
        try
        {
            // With no samples, point is still null. Any exception from the call is swallowed, and
            // the black dashes below are skipped as well.
            Max2D.DrawLine(pointA, point, zPosition);
        }
        catch { }
        Max2D.SetLineWidth(0.3f);
        Max2D.SetColor(Color.black);
        // Black 0.2-unit dashes are drawn over the white line along the sampled points, but only
        // when there is at least one sample.
        if (points.Count > 0)
            Max2D.DrawStrippedLine(points, 0.2f, zPosition, false);
    }
}
