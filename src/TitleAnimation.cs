/*
 * Plays the title-screen intro with iTween tweens on objects found by name. The background drifts
 * slowly, and three character images slide in on staggered starts, each tween asking to loop.
 * After starting them, the coroutine waits until the left mouse button is held.
 */
using UnityEngine;
using System.Collections;

public class TitleAnimation : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return StartCoroutine(AnimetionStart());
    }

    IEnumerator AnimetionStart()
    {
        // 背景

        GameObject animback = GameObject.Find("title_image_back");
        // Moves the background 13 local units along x over 120 seconds at constant speed.
        iTween.MoveBy(animback, iTween.Hash(
            "x", 13,
            "time", 120f,
            "islocal", true,
            "easetype", iTween.EaseType.linear,
            "loopType", "loop"));

        // 中キャラ
        GameObject anim_char01 = GameObject.Find("title_image_character01");
        // MoveFrom starts the object at local x 12.5 and brings it back to where it currently
        // sits, taking 15 seconds.
        iTween.MoveFrom(anim_char01, iTween.Hash(
            "x", 12.5f,
            "time", 15f,
            "islocal", true,
            "easetype",
            iTween.EaseType.linear,
            "loopType",
            "loop"));

        // The second character starts 6 seconds after the first, and the third 4 seconds after
        // that, 10 seconds in all.
        yield return new WaitForSeconds(6.0f);

        //右キャラ

        GameObject anim_char02 = GameObject.Find("title_image_character02");
        iTween.MoveFrom(anim_char02, iTween.Hash(
            "x", 12.5f,
            "time", 15f,
            "islocal", true,
            "easetype",
            iTween.EaseType.linear,
            "loopType",
            "loop"));

        yield return new WaitForSeconds(4.0f);


        GameObject anim_char03 = GameObject.Find("title_image_character03");
        iTween.MoveFrom(anim_char03, iTween.Hash(
            "x", 12.5f,
            "time", 15f,
            "islocal", true,
            "easetype",
            iTween.EaseType.linear,
            "loopType",
            "loop"));

        // Polls once per frame. When the button is down the coroutine ends, and nothing further
        // runs after it.
        while(Input.GetMouseButton(0) == false)
        {
            yield return null;
        }
    }
}
