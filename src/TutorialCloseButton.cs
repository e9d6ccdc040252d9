using UnityEngine;

public class TutorialCloseButton : MonoBehaviour
{
    private string spritename;
    // Start is called before the first frame update

    void Start()
    {
        // Requires a SpriteRenderer with a sprite and a CircleCollider2D on this object; the
        // values are only logged.
        spritename = GetComponent<SpriteRenderer>().sprite.ToString();
        Debug.Log("maked " + spritename);
        Collider2D col = GetComponent<CircleCollider2D>();
        Debug.Log(spritename + "collider " + col.enabled);
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Debug.Log("mousebuttondown get " + spritename);
        }
    }
}
