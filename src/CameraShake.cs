using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Shake(float duration, float magnitude)
    {
        StartCoroutine(DoShake(duration, magnitude));
    }

    /// <summary>
    /// Only the offset is taken back each frame, so scrolling the camera meanwhile is kept.
    /// </summary>
    IEnumerator DoShake(float duration, float magnitude)
    {
        Vector3 offset = Vector3.zero;
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            transform.localPosition -= offset;
            offset = new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude), 0);
            transform.localPosition += offset;
            yield return null;
        }
        transform.localPosition -= offset;
    }
}
