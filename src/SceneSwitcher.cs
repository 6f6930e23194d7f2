/*
 * Loads a scene by name after resetting the time scale, since the time scale persists across scene
 * loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwitcher : MonoBehaviour
{
    public void SwitchScene(string name)
    {
        Time.timeScale = 1;

        SceneManager.LoadScene(name);
    }
}
