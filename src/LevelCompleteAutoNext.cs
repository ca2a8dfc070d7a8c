/*
 * Advances an animator automatically. Entering a state that carries LevelCompleteAutoNext starts a
 * coroutine on the same GameObject's LevelCompleteAutoNextManager, which waits and then fires the
 * "Next" trigger. Leaving the state before then stops that coroutine. The manager component must
 * sit on the animator's GameObject, because the state behaviour has no coroutine runner of its
 * own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelCompleteAutoNextManager : MonoBehaviour {

    public float AdditionalTime = 1;

    [HideInInspector]
    public Animator AnimatorReference;

    [HideInInspector]
    public bool CoroutineRunning = false;

    int nextHash;

    private void Awake()
    {
        // Hash of the "Next" trigger, computed once so SetTrigger avoids a string lookup each
        // time.
        nextHash = Animator.StringToHash("Next");
    }

    IEnumerator AutoNextWait(float time)
    {
        CoroutineRunning = true;

        yield return new WaitForSeconds(time);

        AnimatorReference.SetTrigger(nextHash);

        CoroutineRunning = false;
    }
}

public class LevelCompleteAutoNext : StateMachineBehaviour {

    
    LevelCompleteAutoNextManager coroutineHelper;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        coroutineHelper = animator.gameObject.GetComponent<LevelCompleteAutoNextManager>();
        coroutineHelper.AnimatorReference = animator;
        // The wait is the state's normalizedTime at entry plus AdditionalTime, for example 0 + 1 =
        // 1 second. Starting the coroutine by name lets OnStateExit stop it by the same name.
        coroutineHelper.StartCoroutine("AutoNextWait", stateInfo.normalizedTime + coroutineHelper.AdditionalTime);
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //Interrupt the coroutine only if it was running (this is only to reduce spam when exiting states)
        if (coroutineHelper.CoroutineRunning)
        {
            coroutineHelper.StopCoroutine("AutoNextWait");
            coroutineHelper.CoroutineRunning = false;
        }
    }
}
