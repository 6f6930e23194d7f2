/*
 * Switches between the main, settings and credits panels by activating one and hiding the other
 * two. The main panel opens first, and ExitGame quits the application.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject settingsMenu;
    public GameObject credits;

    private void Start()
    {
        OpenMainMenu();
    }

    public void OpenSettings()
    {
        mainMenu.SetActive(false);
        settingsMenu.SetActive(true);
        credits.SetActive(false);
    }

    public void OpenMainMenu()
    {
        mainMenu.SetActive(true);
        settingsMenu.SetActive(false);
        credits.SetActive(false);
    }

    public void OpenCredits()
    {
        mainMenu.SetActive(false);
        settingsMenu.SetActive(false);
        credits.SetActive(true);
    }

    public void ExitGame()
    {
        // Application.Quit has no effect when running inside the editor.
        Application.Quit();
    }
}
