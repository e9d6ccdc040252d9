/*
 * Spins this object without end: each 1.5 s local y-turn calls OnCompletionHalfRoundHandler again
 * when it completes.
 */
using UnityEngine;

public class Onpuanim : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		OnCompletionHalfRoundHandler();
    }



    private void OnCompletionHalfRoundHandler() {
		float angle = 180.0f;
		// localRotation is a quaternion, and its y component is 1 at a 180-degree turn, so the
		// next target then becomes 360.
		if (gameObject.transform.localRotation.y >= 1.0f){
			angle = 360.0f;
		}
        iTween.RotateTo(gameObject, iTween.Hash(
                    "y", angle,
                    "time", 1.5f,
                    "islocal", true,
                    "easetype", iTween.EaseType.linear,
                    "oncomplete", "OnCompletionHalfRoundHandler"
                ));
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
