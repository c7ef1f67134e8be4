/*
 * Pins a character's hands and feet to scene transforms through the Animator's IK pass. Awake
 * caches the Animator and records which of the four targets are assigned. OnAnimatorIK then drives
 * each assigned limb fully onto its target's position and rotation every frame.
 */
using UnityEngine;

public class SetLimbsIKPos : MonoBehaviour
{
    Animator animator;

    public Transform LeftHand;
    public Transform RightHand;
    public Transform LeftFoot;
    public Transform RightFoot;
    bool LH, RH, LF, RF;

    void Awake()
    {
        animator = GetComponent<Animator>();
        // Assignment is checked only once here, so a target set after Awake is ignored and an
        // unassigned limb is left to the animation.
        LH = LeftHand != null; RH = RightHand != null; LF = LeftFoot != null; RF = RightFoot != null;
    }
    /// <summary>
    /// Unity calls this only for layers with IK Pass enabled in the Animator Controller; a weight
    /// of 1 fully overrides the animated pose for that goal.
    /// </summary>
    void OnAnimatorIK(int layerIndex)
    {
        if (RH)
        {
            animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
            animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
            animator.SetIKPosition(AvatarIKGoal.RightHand, RightHand.position);
            animator.SetIKRotation(AvatarIKGoal.RightHand, RightHand.rotation);
        }
        if (LH)
        {
            animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
            animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);
            animator.SetIKPosition(AvatarIKGoal.LeftHand, LeftHand.position);
            animator.SetIKRotation(AvatarIKGoal.LeftHand, LeftHand.rotation);
        }
        if (RF)
        {
            animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1);
            animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1);
            animator.SetIKPosition(AvatarIKGoal.RightFoot, RightFoot.position);
            animator.SetIKRotation(AvatarIKGoal.RightFoot, RightFoot.rotation);
        }
        if (LF)
        {
            animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1);
            animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1);
            animator.SetIKPosition(AvatarIKGoal.LeftFoot, LeftFoot.position);
            animator.SetIKRotation(AvatarIKGoal.LeftFoot, LeftFoot.rotation);
        }
    }
}
