/*
 * Handlers for the menu buttons, which load scenes by name or quit. Each name must match a scene
 * included in the build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ClickStart()
    {
        SceneManager.LoadScene("Samsara");
    }

    public void ClickCredits()
    {
        SceneManager.LoadScene("Credits");
    }
    public void ClickEXit()
    {
        Application.Quit();
    }
    
    public void ClickBack()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
