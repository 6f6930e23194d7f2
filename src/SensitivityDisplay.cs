/*
 * Writes the parent slider's value, rounded up to a whole number, into its text label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SensitivityDisplay : MonoBehaviour
{
    public TextMeshProUGUI text;

    public void DisplaySens()
    {
        text.text = Mathf.CeilToInt(GetComponentInParent<Slider>().value).ToString();
    }
}
