using UnityEngine;

public class textScript : MonoBehaviour
{
    // 描写カウント
    int count;

    // 時間測定
    float time;

    // 最大移動量
    float movemax = 0.5f;


	// Use this for initialization
	void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {
        time += Time.deltaTime;
        count++;

        // The step grows with elapsed time, so upward speed rises every frame instead of staying
        // constant.
        float moveY = movemax * time;
        
        this.transform.position += new Vector3(0, moveY, 0);

    }
}
