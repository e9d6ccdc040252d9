using UnityEngine;

/// <summary>
/// 徐々に消える
/// </summary>
public class fadeOutText : MonoBehaviour
{
    //int
    int counter;

    //GameObject
    GameObject UI;

    //float
    float alpha;

	// Use this for initialization
	void Start ()
    {
        alpha = 1.0f;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Alpha drops by one per second, reaching zero one second after Start.
        alpha = alpha - 1.0f * Time.deltaTime;

    }
}
