/*
 * Escape toggles the pause menu, freezing time and freeing the cursor while it is open and
 * reversing both when closed. The sliders load saved sensitivity and volume, then write changes
 * back to preferences and straight to the mouse look and the audio mixer. Exit restores the time
 * scale and asks the SceneSwitcher-tagged object to load the main menu.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class PauseMenuManager : MonoBehaviour
{
    public GameObject pauseMenu;

    public Slider sensSlider;
    public Slider volumeSlider;

    public MouseLook mouse;
    public AudioMixer mixer;

    bool _active;

    void Start()
    {
        sensSlider.value = PlayerPrefs.GetFloat("sens", 400);
        volumeSlider.value = PlayerPrefs.GetFloat("volume", 0);

        // Calling both at start pushes the loaded values to the mixer and the mouse before any
        // slider is moved.
        ChangeVolume();
        ChangeSens();

        pauseMenu.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The else-if means one Escape press either opens or closes the menu within a frame, never
        // both.
        if (Input.GetKeyDown(KeyCode.Escape) && !_active)
        {
            _active = true;
            pauseMenu.SetActive(true);
            Time.timeScale = 0;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && _active)
        {
            _active = false;
            pauseMenu.SetActive(false);
            Time.timeScale = 1;
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
    }

    public void Resume()
    {
        _active = false;
        pauseMenu.SetActive(false);
        Time.timeScale = 1;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public void Exit()
    {
        Time.timeScale = 1;

        GameObject.FindGameObjectWithTag("SceneSwitcher").GetComponent<SceneSwitcher>().SwitchScene("MainMenu");
    }

    public void ChangeSens()
    {
        PlayerPrefs.SetFloat("sens", sensSlider.value);
        mouse.sensitivity = sensSlider.value;
    }

    public void ChangeVolume()
    {
        PlayerPrefs.SetFloat("volume", volumeSlider.value);

        mixer.SetFloat("volume", volumeSlider.value);
    }
}
