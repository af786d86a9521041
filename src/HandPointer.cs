/*
 * Keeps the most recently awakened hand pointer as a global instance. SetPos attaches it to a
 * parent at local origin, or at offset (30, 3) in hardest mode, and only logs failures such as a
 * null parent.
 */
using UnityEngine;

public class HandPointer : MonoBehaviour
{
    public static HandPointer Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void SetPos(Transform parent, GameMode mode = GameMode.normal)
    {
        try
        {
            Debug.Log("SET POS: " + parent.gameObject.name + " " + mode.ToString());
            transform.SetParent(parent);
            transform.localPosition = Vector3.zero + ( mode.Equals(GameMode.hardest) ? new Vector3(30f, 3f) : Vector3.zero); 
        }
        catch(System.Exception E)
        {
            Debug.Log("POINTER:" + E.ToString());
        }

    }
}
