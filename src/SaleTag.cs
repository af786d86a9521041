using UnityEngine;

public class SaleTag : MonoBehaviour
{
    private Transform _transform;
    private Vector3 angle;
    private float defaultAngle;
    private float value = 0;
    // Start is called before the first frame update
    void Start()
    {
        _transform = transform;
        angle = new  Vector3(0,0,0);
        defaultAngle = _transform.localEulerAngles.z;
    }

    // Update is called once per frame
    void Update()
    {
        // Swings ±4 degrees around the starting angle. The phase grows 0.1 per frame, so one full
        // swing takes about 63 frames and speed follows the frame rate.
        angle.z = Mathf.Sin(value) * 4f + defaultAngle ;
        _transform.localEulerAngles = angle;
        value += 0.1f;
    }
}
