/*
 * Behaviour whose Start and Update are empty, so it carries no logic.
 */
using UnityEngine;

public class UIComponent_OceanMode : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
