/*
 * Checks the menus: which panel each button shows, and settings saved to PlayerPrefs and the audio
 * mixer. It also covers loading the game and leaving it, pausing, and the death screen with retry.
 * Each test begins at the main menu with saved settings cleared and drives it with click and slide
 * commands through Run.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : Play
{
    /// <summary>
    /// Joins the names of the active panels, so a check for a single name also proves the other two
    /// panels are hidden.
    /// </summary>
    static string Panels()
    {
        MainMenu menu = Object.FindObjectsOfType<MainMenu>()[0];
        return string.Join(",", new[] { menu.mainMenu, menu.settingsMenu, menu.credits }.Where(p => p.activeSelf).Select(p => p.name));
    }

    static SettingsManager Settings => Object.FindObjectsOfType<SettingsManager>()[0];

    [Fact]
    public void EachButtonLeavesOnePanelAndExitQuits()
    {
        Assert.Equal("MainMenu", Panels());
        Run("click Settings");
        Assert.Equal("Settings", Panels());
        Run("click Back", "click Credits");
        Assert.Equal("Credits", Panels());
        Run("click Back");
        Assert.Equal("MainMenu", Panels());
        Assert.False(Application.quitRequested);
        Run("click Exit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SettingsStartFromSavedValuesAndSaveWhatMoves()
    {
        Assert.Equal(400, Settings.sensSlider.value);
        Assert.Equal(0, Settings.volumeSlider.value);
        Run("click Settings", "slide Sensitivity 399.2", "slide Volume -20");
        Assert.Equal(399.2f, PlayerPrefs.GetFloat("sens"));
        Assert.Equal(-20, PlayerPrefs.GetFloat("volume"));
        // The label reads 400 for a value of 399.2, so the shown text is rounded while the saved
        // value keeps its fraction.
        Assert.Equal("400", Settings.sensSlider.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.True(Scenes.mixer.GetFloat("volume", out float volume));
        Assert.Equal(-20, volume);

        // Starting again with PlayerPrefs kept must load the saved 399.2 and -20 into the sliders.
        Program.Start();
        Assert.Equal(399.2f, Settings.sensSlider.value);
        Assert.Equal(-20, Settings.volumeSlider.value);
    }

    [Fact]
    public void PlayLoadsGameAndPauseExitReturnsToMenuKeepingSettings()
    {
        Run("click Settings", "slide Sensitivity 250", "click Back", "click Play");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Run("1 Escape", "click Exit");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(250, Settings.sensSlider.value);
    }

    [Fact]
    public void EscapePausesAndEscapeOrResumeGoesBack()
    {
        Run("click Play");
        GameObject panel = Object.FindObjectsOfType<PauseMenuManager>()[0].pauseMenu;
        // Each pass closes the pause menu one way, Escape or Resume. Both must restore time scale
        // 1 and a locked, hidden cursor.
        foreach (string back in new[] { "1 Escape", "click Resume" })
        {
            Run("1 Escape");
            Assert.True(panel.activeSelf);
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.True(Cursor.visible);
            Run(back);
            Assert.False(panel.activeSelf);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.False(Cursor.visible);
        }

        // Sliders moved in the pause menu apply at once: the camera's MouseLook sensitivity and
        // the mixer volume follow the saved values.
        Run("1 Escape", "slide Sensitivity 250", "slide Volume -30");
        Assert.Equal(250, PlayerPrefs.GetFloat("sens"));
        Assert.Equal(250, Find<MouseLook>("Camera").sensitivity);
        Assert.Equal(-30, PlayerPrefs.GetFloat("volume"));
        Scenes.mixer.GetFloat("volume", out float volume);
        Assert.Equal(-30, volume);
    }

    [Fact]
    public void FallingIntoTheDeathZoneKillsAndRetryReloads()
    {
        Run("click Play", "300 Vertical=-1");
        Assert.Equal(0, PlayerHealth.GetCurrentHealth());
        Assert.True(Object.FindObjectsOfType<GameManager>()[0].deathScreen.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        // Retry reloads the game scene with time running, full health of 10 and no object named
        // Death left.
        Run("click Retry");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(10, PlayerHealth.GetCurrentHealth());
        Assert.Null(GameObject.Find("Death"));
    }
}
