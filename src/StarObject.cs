/*
 * Behaviour whose Start and Update are empty, so attaching it adds no logic.
 */
using UnityEngine;

public class StarObject : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
