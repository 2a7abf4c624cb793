/*
 * Shows one of three photo images when the player picks up the matching photo, and hides it again
 * two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUIScript : MonoBehaviour
{
    public Image photo_jump;
    public Image photo_push;
    public Image photo_win;

    public void PhotoJump()
    {
        photo_jump.enabled = true;
        StartCoroutine(WaitAndDisable(photo_jump));
    }

    public void PhotoPush()
    {
        photo_push.enabled = true;
        StartCoroutine(WaitAndDisable(photo_push));
    }

    public void PhotoWin()
    {
        photo_win.enabled = true;
        StartCoroutine(WaitAndDisable(photo_win));
    }

    /// <summary>
    /// One coroutine runs per call, so if the same photo is shown twice quickly, the first
    /// coroutine hides it early.
    /// </summary>
    private IEnumerator WaitAndDisable(Image image)
    {
        yield return new WaitForSeconds(2);
        image.enabled = false;
    }
}
