/*
 * Switches a Spine character on track 0 between a looping walk, a looping wait and a single jump.
 */
using UnityEngine;
using Spine.Unity;
public class SecretHeader : MonoBehaviour
{
    public SkeletonGraphic ani;
    void Start()
    {

    }

    public void Walk(){
        ani.AnimationState.SetAnimation(0,"animation",true);
    }
    public void Jump(){
        ani.AnimationState.SetAnimation(0,"jump",false);

    }
    public void Idle(){
        ani.AnimationState.SetAnimation(0,"wait",true);

    }
    
}
