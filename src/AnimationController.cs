/*
 * Fires the Animator triggers named go and back when go() or back() is called; both rely on Start
 * having cached the Animator first.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    private CharacterController character;


    private Animator animator;


    void Start()
    {

        character = GetComponent<CharacterController>();

        animator = GetComponent<Animator>();

    }


    public void go()
    {

        animator.SetTrigger("go");

    }

    public void back()
    {

        animator.SetTrigger("back");

    }

}
