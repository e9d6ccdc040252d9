using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Video;
using UnityEngine.UI;

/// <summary>
/// Holds two fields only, and Start and Update do nothing.
/// </summary>
public class MovieTest : MonoBehaviour {

	private VideoPlayer videoPlayer;
	private VideoClip videoClip;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
