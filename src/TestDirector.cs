/*
 * On each left mouse press, spawns ParticlePrefab at the clicked point, converted to world space
 * by the main camera. touchCharacter only writes a log line.
 */
using UnityEngine;

public class TestDirector : MonoBehaviour
{
    public GameObject popText;

    public Object homingPrefab;

    public Object ParticlePrefab;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // パーティクル生成
        if (Input.GetMouseButtonDown(0))
        {
            // マウスの位置（スクリーン座標）をワールド座標に変換
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // The converted point's depth comes from the camera. It is overwritten so every
            // particle spawns at world z 10.
            pos.z = 10.0f;

            Instantiate(ParticlePrefab, pos, transform.rotation);
        }
    }

    public void touchCharacter()
    {
        Debug.Log("touch character");
    }

}
