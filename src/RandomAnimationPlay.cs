/*
 * Whenever the Animator's base layer is in "Idle", cross-fades at once to "RandomMove1",
 * "RandomMove2" or "RandomMove3", picked at random.
 */
using UnityEngine;
using System;

public class RandomAnimationPlay : MonoBehaviour {

    Animator animator;
    public bool isPlaying = false;
    int number = 1;
	
	void Awake () 
	{
        UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
        animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () 
	{
        if(animator != null)
        {
            // isPlaying blocks a second pick while the state still reads Idle and clears once the
            // state leaves it, so each return to Idle picks again.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") && !isPlaying)
            {
                isPlaying = true;
                // The int overload excludes 4, giving 1, 2 or 3.
                number = UnityEngine.Random.Range(1, 4);
                animator.CrossFade("RandomMove" + number.ToString(), 0);
                Debug.LogWarning(number);
            }
            else if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                isPlaying = false;
            }
        }
	}
}
