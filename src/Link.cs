using UnityEngine;

public class Link : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        //Androidの場合はIOSのボタンを削除
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            // Only iOS keeps this button; every other platform, the editor included, removes it.
            Destroy(gameObject);
        }

	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
