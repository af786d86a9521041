/*
 * Star box variant that skips building the collider mesh and colors its star sprite by block type
 * just as the base class does.
 */
using UnityEngine;

public class StarBox_Pumpkin : StarBox
{

    public override void Initialize()
    {
    }

    public override void SetUp(LevelMap levelMap, Color c)
    {
        selectedLevelMap = levelMap;

        if (type != BlockType.normal)
        {
            c = Controller.Instance.themeMaterials[(int)type - 1].color;
        }


        starSR.color = c;
    }
}
