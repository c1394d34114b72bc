/*
 * Shows the more-games and rating dialogs through their singleton handlers, opens two social pages
 * in the browser and quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenmerexGames.Rateme;
using ZenmerexGames.Common;

public class Socials : MonoBehaviour {

    public void MoreGames()
    {
        MoreGamesManager.Instance.Show();
    }

    public void RateGame()
    {
        RatemeHandler.Instance.SecureShowNow();
    }

    public void OpenFacebook()
    {
        Application.OpenURL("https://www.facebook.com/ExampleStudioPage");
    }

    public void OpenTwitter()
    {
        Application.OpenURL("https://twitter.com/examplestudio");
    }

    public void QuitGame()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }
}
