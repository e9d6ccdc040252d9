using UnityEngine;

using UnityEngine.EventSystems;

public class pointerCheck : MonoBehaviour, IPointerDownHandler
{
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Logs presses routed by the EventSystem, to check this object receives them.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("pointer click");
    }

}
