using UnityEngine;

public class ButtonScript : MonoBehaviour
{
    bool push;

    // Use this for initialization
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
        // While held the button shows at 110 percent in x and y; z stays at one.
        if(push)
        {
            transform.localScale = new Vector3(1.1f, 1.1f,1.0f);
        }
        else
        {
            transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
	}

    public void PushDown()
    {
        push = true;
    }

    public void PushUp()
    {
        push = false;
    }
}
