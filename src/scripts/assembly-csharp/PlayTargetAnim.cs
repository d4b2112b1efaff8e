/*
 * Starts the Animator state named targetAnimation when the object starts.
 */
using UnityEngine;

public class PlayTargetAnim : MonoBehaviour {

    Animator myAnim;
    public string targetAnimation;

    void Start () {
        myAnim = GetComponent<Animator>();
        myAnim.Play(targetAnimation);
	}

}
