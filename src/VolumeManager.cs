/*
 * When ChangeVolume runs, passes its slider's value straight to the audio mixer's exposed volume
 * parameter.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class VolumeManager : MonoBehaviour
{
    public static VolumeManager inst;

    public Slider volumeSlider;

    public AudioMixer audioMixer;

    void Start()
    {
    }

    public void ChangeVolume()
    {
        audioMixer.SetFloat("volume", volumeSlider.value);
    }
}
