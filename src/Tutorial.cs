/*
 * Pages a tutorial strip sideways by mouse swipes and closes it on a pointer press. Update
 * compares the x positions of press and release. A scroll method then moves this object 8 local
 * units with iTween and sets a flag that blocks input until iTween calls OnCompleteHandler. Close
 * shrinks the pressed object to zero, and Finish then deactivates this one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour, IPointerDownHandler
{
    //tutorial
    private int nowPanel; //今見てるパネル
    /// <summary>
    /// nowPanel stays within 0 to this value inclusive, so 3 allows four positions.
    /// </summary>
    private int maxPanel; //右からパネルのページ数
    private bool iTweenMoving = false; //スクロール中フラグ
    public float StartPos;
    public float EndPos;
    void Start()
    {
        nowPanel = 0;
        maxPanel = 3;
    }

    void Update()
    {
        if (iTweenMoving) return;

        if (Input.GetMouseButtonDown(0))
        {
            StartPos = Input.mousePosition.x;
            Debug.Log("mousedown x=" + Input.mousePosition.x + " y=" + Input.mousePosition.y + " z=" + Input.mousePosition.z);
        }
        if (Input.GetMouseButtonUp(0))
        {
            EndPos = Input.mousePosition.x;
            Debug.Log("mouseup x=" + Input.mousePosition.x + " y=" + Input.mousePosition.y + " z=" + Input.mousePosition.z);
            // Dragging left (start x greater) advances a page and dragging right goes back; equal
            // positions, as with a tap, scroll nothing.
            if (StartPos > EndPos && nowPanel < maxPanel)
            {
                ScrollToRight();
            }
            else if (StartPos < EndPos && nowPanel > 0)
            {
                ScrollToLeft();
            }
            StartPos = 0;
            EndPos = 0;
        }
    }


    /// <summary>
    /// 右にスクロールさせる
    /// </summary>
    void ScrollToRight()
    {
        iTweenMoving = true;
        nowPanel++;
        Debug.Log("scroll right");
        // MoveBy is relative, and input stays blocked until the move finishes, so page n sits 8n
        // units left of the start.
        iTween.MoveBy(gameObject, iTween.Hash(
            "x", -8,
            "time", 0.5f,
            "islocal", true,
            "easetype", iTween.EaseType.easeInOutQuad,
            "oncompletetarget", gameObject,
            "onComplete", "OnCompleteHandler"
            ));
    }

    void ScrollToLeft()
    {
        //左にスクロールさせる
        iTweenMoving = true;
        Debug.Log("scroll left");
        nowPanel--;
        iTween.MoveBy(gameObject, iTween.Hash(
             "x", 8,
             "time", 0.5f,
             "islocal", true,
             "easetype", iTween.EaseType.easeInOutQuad,
             "oncompletetarget", gameObject,
             "onComplete", "OnCompleteHandler"
             ));
    }

    /// <summary>
    /// 閉じる（アニメーション）
    /// </summary>
    public void Close(GameObject panel)
    {
        // Nothing on this path clears the flag, so swipes stay ignored until Finish deactivates
        // the object.
        iTweenMoving = true;

        iTween.ScaleTo(panel, iTween.Hash(
            "x", 0f,
            "y", 0f,
            "time", 0.5f,
            "easeType", "easeInOutQuad",
            "oncompletetarget", this.gameObject,
            "onComplete", "Finish"
            ));
    }

    void OnCompleteHandler()
    {
        iTweenMoving = false;
    }

    void Finish()
    {
        Debug.Log("tutorial finish");
        gameObject.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("closebutton push" );
        Debug.Log("Tutorial closebutton tap");
        Debug.Log("position x=" + eventData.position.x + " y=" + eventData.position.y);
        // pointerEnter is the object under the press, and that object is the one scaled down.
        Close(eventData.pointerEnter);
    }
}
