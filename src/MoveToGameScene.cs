/*
 * Waits 3 seconds, fades the screen in with the scene's ScreenFader, and once the fade is done
 * loads the scene at build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MoveToGameScene : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(go());
    }

    IEnumerator go() {
        yield return new WaitForSeconds(3f);
        ScreenFader Sf = FindObjectOfType<ScreenFader>();
        Sf.StartFadeIn();
        while (!Sf.FadingInDone) {
            yield return null;
        }
        SceneManager.LoadScene(1);
    }

  
}
