/*
 * Toggles a pause flag on each click and shows the opposite action on the child Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PouseButton : MonoBehaviour
{
    private bool pouse;
    private Text myText;
    private GameObject child;
    void Start()
    {
    }
    void Update()
    {
    }
    public void OnClickButton()
    {
        // The flag starts false, so the first click shows START.
        pouse = !pouse;
        if (pouse == true)
        {
            GetComponentInChildren<Text>().text = "START";
        }
        else
        {
            GetComponentInChildren<Text>().text = "STOP";
        }
    }
}
