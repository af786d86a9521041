/*
 * Star subtype whose SetColor does nothing, so the candy keeps its own colors.
 */
using UnityEngine;

public class Xmas_Candy : Star
{
    public override void SetColor(Color c)
    {
    }
}
