/*
 * Mirrors a Health onto a slider, refreshing on each hit event, and swaps the face sprite when
 * health lands exactly on 3 or 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Healthbar : MonoBehaviour
{
    public Health health;
    public Slider slider;
    public Sprite lowFace, veryLowFace;
    public Image face;

    void Start()
    {
        slider.maxValue = health.maxHealth;
        slider.value = slider.maxValue;

        health.hit.AddListener(UpdateBar);
    }

    void UpdateBar()
    {
        slider.value = health.GetCurrentHealth();

        // Any value other than the two cases leaves the current face unchanged.
        switch (slider.value)
        {
            case 1:
                face.sprite = veryLowFace;
                break;
            case 3:
                face.sprite = lowFace;
                break;
            default:
                break;
        }
    }
}
