/*
 * Loads saved sensitivity and volume into two sliders, with defaults of 400 and 0; its change
 * methods write each slider back to preferences.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    public static SettingsManager inst;

    public Slider sensSlider;
    public Slider volumeSlider;

    void Start()
    {
        sensSlider.value = PlayerPrefs.GetFloat("sens", 400);
        volumeSlider.value = PlayerPrefs.GetFloat("volume", 0);
    }

    public void ChangeSens()
    {
        PlayerPrefs.SetFloat("sens", sensSlider.value);
    }

    public void ChangeVolume()
    {
        PlayerPrefs.SetFloat("volume", volumeSlider.value);
    }
}
