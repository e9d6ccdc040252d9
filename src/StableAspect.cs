/*
 * Keeps a fixed 720x1280 portrait layout on any screen by sizing the orthographic camera and
 * shrinking its viewport rect. This leaves bars on the sides or at the top and bottom. It runs
 * once in Awake, so later resolution changes are not handled.
 */
using UnityEngine;

public class StableAspect : MonoBehaviour
{
    private Camera cam;
    private float width = 720f; // 横解像度
    private float height = 1280f; // 縦解像度
    private float pixelPerUnit = 100f;

    private void Awake()
    {
        // 画面の比率
        float targetRatio = (float)Screen.height / (float)Screen.width;

        float stableRatio = height / width;

        cam = GetComponent<Camera>();

        // カメラのサイズ（縦の幅）を調整
        cam.orthographicSize = height / 2 / pixelPerUnit;

        //本来のアスペクト比より横長の時、左右に黒帯が出るようにする。
        if (stableRatio > targetRatio)
        {
            // For example, on a 1440x1920 screen the scale is 1280/1920 ≈ 0.667. The adjusted
            // width is 720/960 = 0.75, so the viewport spans 0.125 to 0.875.
            float screenScaleRatio = height / Screen.height; // スクリーンスケール比
            float adjustedWidth = width / (Screen.width * screenScaleRatio);

            cam.rect = new Rect((1.0f - adjustedWidth) / 2.0f, 0, adjustedWidth, 1);
        }

        //本来のアスペクト比より縦長の時、上下に黒帯が出るようにする。
        else
        {
            float screenScaleRatio = width / Screen.width; // スクリーンスケール比
            float adjustedHeight = height / (Screen.height * screenScaleRatio);

            cam.rect = new Rect(0, (1.0f - adjustedHeight) / 2.0f, 1, adjustedHeight);
        }
    }
}
