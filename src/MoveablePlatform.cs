/*
 * Moves a 2D rigidbody platform in a constant-speed loop through the child points of
 * wayPointHolder and carries carriedObject with it. Half a second after Start, a DOTween path
 * tween starts driving a separate target transform, and FixedUpdate moves the rigidbody to that
 * target each physics step. Disabling kills the tween and re-enabling rebuilds it.
 */
using UnityEngine;
using DG.Tweening;

public class MoveablePlatform : MonoBehaviour
{
    Rigidbody2D rb;
    [SerializeField] float speed = 3;
    [SerializeField] PathType pathType = PathType.CatmullRom;
    [SerializeField] Transform target;
    Vector3[] wayPoints;
    [SerializeField] Transform wayPointHolder;
    Transform _target;
    [SerializeField] Transform carriedObject;
    Tween t;
    float time;
    bool init = false;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        Invoke("Active", 0.5f);
    }

    void Active()
    {
        // The tween moves this helper transform so the rigidbody itself is moved through
        // MovePosition rather than by setting its transform.
        _target = new GameObject().transform;
        _target.position = transform.position;

        if (wayPointHolder != null)
        {
            wayPoints = new Vector3[wayPointHolder.childCount + 1];

            wayPoints[0] = _target.position;

            float distance = 0;

            for (int i = 1; i <= wayPointHolder.childCount; i++)
            {
                wayPoints[i] = wayPointHolder.GetChild(i - 1).position;
                distance += Vector3.Distance(wayPoints[i], wayPoints[i - 1]);
            }
            distance += Vector3.Distance(wayPoints[0], wayPoints[wayPoints.Length - 1]);

            // Duration keeps speed constant: for example 12 units of straight-line distance, the
            // closing leg back to the start included, at speed 3 gives 4 seconds per loop.
            time = distance / speed;
            init = true;

            t = _target.DOPath(wayPoints, time, pathType, PathMode.TopDown2D).SetOptions(true).SetLookAt(0.001f);

            t.SetEase(Ease.Linear).SetLoops(999999);
            t.Play();
        }

    }

    public void Stop()
    {
        enabled = false;
    }

    void OnDisable()
    {
        t.Kill();
    }

    private void OnEnable()
    {
        // Before Active has run there are no waypoints, so an enable that comes first does
        // nothing.
        if (!init)
        {
            return;
        }

        t = _target.DOPath(wayPoints, time, pathType, PathMode.TopDown2D).SetOptions(true).SetLookAt(0.001f);

        t.SetEase(Ease.Linear).SetLoops(999999);
        t.Play();
    }

    private void FixedUpdate()
    {
        try
        {
            rb.MovePosition(_target.position);

            try
            {
                carriedObject.position = rb.position;
            }
            catch { }
        }
        catch { }
    }

}
