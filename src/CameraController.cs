/*
 * Letterboxes or pillarboxes the camera at Awake: calcAspect compares the wanted width:height with
 * the screen's and returns a centred viewport rect, which is assigned to cam.rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraController : MonoBehaviour {

	public float m_x_aspect = 9;
	public float m_y_aspect = 16;

	void Awake () {
		var cam = GetComponent<Camera>();
		Rect wRect = calcAspect(m_x_aspect, m_y_aspect);
		cam.rect = wRect;
	}

	public Rect calcAspect(float width, float height)
	{
        
        // 本来のアスペクト比
        float aspect = width / height;
        // ウィンドウのアスペクト比
        float windowAspect = ((float)Screen.width) / Screen.height;
        // 本来のアスペクト比に合わせるための係数
        float magRate = windowAspect / aspect;
		Rect rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

		// A magRate below 1 means the screen is relatively taller than wanted; e.g. 9:16 on a
		// 9:19.5 screen gives about 0.82, so height is 0.82 and y is 0.09.
		if (1.0f > magRate) 
		{
        rect.x = 0.0f;
        rect.y = (1.0f - magRate) / 2.0f;
        rect.width = 1.0f;
        rect.height = magRate;
		} 
		else 
		{
        float invMagRate = 1.0f / magRate;
        rect.x = (1.0f - invMagRate) / 2.0f;
        rect.y = 0.0f;
        rect.width = invMagRate;
        rect.height = 1.0f;
		}
	return rect;
	}
}
