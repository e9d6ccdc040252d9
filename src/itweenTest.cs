/*
 * On Start, tweens the object through three local-space points in one second with easeInOutQuad
 * easing.
 */
using UnityEngine;
public class itweenTest : MonoBehaviour
{

	void Start () {
        Vector3[] path = new Vector3[3];
        path[0] = new Vector3(40f, 100f, 0f);
        path[1] = new Vector3(60f, -100f, 0f);
        path[2] = new Vector3(200f, 50f, 0f);

        iTween.MoveTo(gameObject, iTween.Hash("path", path, "movetopath", false, "time", 1f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad)); 
    }
	
	void Update () {
	
	}
}
