/*
 * Slides the object sideways by 0.03 units per frame, reversing when x passes 1.5 or -1.5. The
 * step is not scaled by time, so speed depends on frame rate. status only records the direction.
 * Pointer presses and OnUserAction just write log lines.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class moveSprite : MonoBehaviour, IPointerDownHandler
{
    const int LEFT = 0;
    const int RIGHT = 1;
    int status;
    float move;

	// Use this for initialization
	void Start ()
    {
        status = RIGHT;
        move = 0.03f;
	}
	
	// Update is called once per frame
	void Update ()
    {
        Vector3 lpos = transform.position;
        addpos(move, 0, 0);

        // lpos is read before the move, so the turn lags one frame. From 1.49 the object reaches
        // 1.52 and then 1.55 before heading back.
        if (lpos.x > 1.5)
        {
            status = LEFT;
            move = -0.03f;
        }
        else if(lpos.x < -1.5)
        {
            status = RIGHT;
            move = 0.03f;
        }
    }

    void addpos(float xpos,float ypos,float zpos)
    {
        Vector3 lpos = transform.position;

        lpos.x = lpos.x + xpos;
        lpos.y = lpos.y + ypos;
        lpos.z = lpos.z + ypos;

        transform.position = lpos;
    }

    public void OnUserAction()
    {
        Debug.Log("OnUserAction click");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("pointer click");
    }

}
