/*
 * Controls one entry of the countdown list. Create sets its icon, and SlideIn fills the caption
 * and slides it in from x 800 over one second. While it is pressed, Update grows it slightly, and
 * it shrinks back after release or exit. A click, or a drop within 200 pixels vertically of where
 * the press began, passes the entry's name and clip to CountDownDirector.AudioSetting and flips
 * its own button between pause and start images.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CountDownNode : MonoBehaviour, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler, IPointerExitHandler, IDropHandler {
	/// <summary>
	/// True from pointer down until a click, drop or exit; Update reads it every frame.
	/// </summary>
	private bool push;
    /// <summary>
    /// Toggled by each ChangeButton call: true shows the pause image, false the start image.
    /// </summary>
    private bool played;
    private CountDownDirector.CountDownFile file;
    private GameObject countDownDirector;
    private AudioClip voice;

    private Vector3 point;
    private float pointTime;

    private float speed = 0.01f;

    public void Create(CountDownDirector.CountDownFile file)
    {
        this.file = file;

        GameObject icon_image = transform.Find("Icon").gameObject;
        Texture2D image = file.GetImage();
        icon_image.GetComponent<Image>().sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), Vector2.zero);

        point = new Vector2(0,0);
    }

    public void AudioSet(AudioClip voice)
    {
        file.SetAudio(voice);
    }

	public IEnumerator SlideIn()
	{
		Text text = GetComponentInChildren<Text>();
		text.text = file.GetText();
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0));
		iTween.MoveFrom(this.gameObject, iTween.Hash("x",800.0f, "time",1.0f, "easeType", "easeInOutQuad"));
		yield return 0;
	}

    void Update()
    {
        if (push)
        {
            ZoomUp();
        }
        else
        {
            ZoomDown();
        }
    }

    // クリック開始時の処理
    public void OnPointerDown(PointerEventData eventData)
    {
        push = true;
        point = eventData.position;
        pointTime = Time.timeSinceLevelLoad;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    //クリック終了時の処理。pushの後とかに処理しないと動かん
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!push) return;
        push = false;
    }

    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log("on Drag y=" + eventData.position.y);


        push = false;
        // Positive when the drop is below the press point; e.g. pressed at y 500 and dropped at
        // 650 gives -150, which plays, while dropping at 250 gives 250, which does not.
        float yblank = point.y - eventData.position.y;

        Debug.Log("check= "+ yblank);

        if (-200 < yblank && yblank < 200)
        {
            AudioSet();
        }
        else
        {
            Debug.Log("ドロップ範囲長いので鳴らさない");
        }
    }

    //単純にクリック判定
    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("pointer click= "+ eventData.position.y);
        push = false;
        AudioSet();
    }


    private void AudioSet()
    {
        countDownDirector = GameObject.Find("CountDownDirector");
        countDownDirector.GetComponent<CountDownDirector>().AudioSetting(file.GetNodeName(), file.GetAudio());
        ChangeButton();
    }

    public void ChangeButton()
    {
        // Flipped before the image is chosen, so the first call shows the pause image.
        played = !played;
        if (played)
        {
            GameObject button_image = transform.Find("Button").gameObject;
            Texture2D image = (Texture2D)Resources.Load("countdown/pousebutton");
            button_image.GetComponent<Image>().sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), Vector2.zero);
        }
        else
        {
            GameObject button_image = transform.Find("Button").gameObject;
            Texture2D image = (Texture2D)Resources.Load("countdown/startbutton");
            button_image.GetComponent<Image>().sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), Vector2.zero);
        }
    }

    public string GetNodeName()
    {
        return file.GetNodeName();
    }

    public void ZoomUp()
    {

        Vector3 p = transform.localScale;
        // Grows by speed (0.01) per frame while x is at most 1.05, so from 1.00 it stops around
        // 1.06 after six frames; ZoomDown shrinks it back to 1.00.
        if (p.x <= 1.05f)
        {
            p.x += speed;
            p.y += speed;
            transform.localScale = p;
        }
    }

    public void ZoomDown()
    {
        Vector3 p = transform.localScale;
        if (p.x > 1.00f)
        {
            p.x -= speed;
            p.y -= speed;
            transform.localScale = p;
        }
    }


}
