// The start: loads MainMenu, then reads one command a line from standard input, runs it and
// prints what a player would see, one status line after each.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        // Checked before each read, so a command that sets quitRequested still prints its status
        // line before the loop ends.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    public static void Start()
    {
        Scenes.Register();
        // LoadScene only records the request; none of the scene's objects exist until the first
        // frame of Settle.
        SceneManager.LoadScene("MainMenu");
        Settle();
    }

    // "N [inputs]" runs N frames of 1/60 s; "click NAME" and "slide NAME VALUE" work the active
    // button or slider of that name.
    public static string Run(string line)
    {
        // Only the first word is split off, so "slide Volume -20" gives "slide" and "Volume -20";
        // a blank line gives an empty first word and ends at the help text.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        if (words[0] == "click")
        {
            // FindObjectsOfType skips inactive objects, so a button on a hidden panel is not
            // found; among active buttons with the same name, the first one created wins.
            Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == rest);
            if (button == null)
            {
                return "no button " + rest;
            }
            button.onClick.Invoke();
            Settle();
        }
        else if (words[0] == "slide")
        {
            string[] nameValue = rest.Split(' ');
            Slider slider = Object.FindObjectsOfType<Slider>().FirstOrDefault(s => s.name == nameValue[0]);
            if (slider == null || nameValue.Length < 2)
            {
                return "no slider " + rest;
            }
            // No frame is needed, because the setter clamps the value and calls the slider's
            // listeners at once, and only when the clamped value differs from the old one; "slide
            // Volume 50" stores 20.
            slider.value = float.Parse(nameValue[1], CultureInfo.InvariantCulture);
        }
        else if (int.TryParse(words[0], out int frames))
        {
            for (int i = 0; i < frames; i++)
            {
                // Axis values are set before every frame, but a bare name is pressed only before
                // the first; "60 Vertical=1,Jump" holds Vertical at 1 for 60 frames and presses
                // Jump once.
                foreach (string input in rest.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                {
                    string[] axis = input.Split('=');
                    if (axis.Length == 2)
                    {
                        Input.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
                    }
                    else if (i == 0)
                    {
                        Input.Press(input);
                    }
                }
                // Time.time advances by 1/60 times Time.timeScale, so with a time scale of 0
                // frames still run but game time stands still.
                PlayerLoop.Frame(1f / 60);
            }
        }
        else
        {
            return "commands: N [Axis=value,Button,...] | click NAME | slide NAME VALUE";
        }
        return Status();
    }

    // A click lands between frames: the first frame carries out what it asked, a scene load
    // included, and the second starts what was loaded. Neither lets time pass.
    static void Settle()
    {
        PlayerLoop.Frame(0);
        PlayerLoop.Frame(0);
    }

    public static string Status()
    {
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            MainMenu menu = Object.FindObjectsOfType<MainMenu>()[0];
            SettingsManager settings = Object.FindObjectsOfType<SettingsManager>()[0];
            // The first active panel of the three; if none is active, the name prints empty.
            GameObject panel = new[] { menu.mainMenu, menu.settingsMenu, menu.credits }.FirstOrDefault(p => p.activeSelf);
            // The mixer is one shared object, so a volume set in either scene shows here; until
            // something sets "volume", GetFloat fails and "-" is printed.
            return Invariant($"MainMenu panel={panel?.name} sens={settings.sensSlider.value} text={settings.sensSlider.GetComponentInChildren<TextMeshProUGUI>().text} volume={settings.volumeSlider.value} mixer={(Scenes.mixer.GetFloat("volume", out float volume) ? volume : "-")}");
        }

        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        Vector3 view = Camera.main.transform.forward;
        Healthbar hud = GameObject.Find("HUD").GetComponent<Healthbar>();
        PlayerUltimate ultimate = player.GetComponent<PlayerUltimate>();
        // Find sees only active objects, so each panel is listed only while it is shown.
        string panels = string.Join(",", new[] { "Pause", "Death" }.Where(p => GameObject.Find(p) != null));
        GameObject barrier = GameObject.Find("Barrier(Clone)");
        var fade = new UnityEngine.MaterialPropertyBlock();
        // Copies the Island renderer's block into fade; a _Progress that was never set reads 0.
        GameObject.Find("Island").GetComponent<Renderer>().GetPropertyBlock(fade);
        // "+ 0" shows a level view as 0 rather than -0.
        string status = Invariant($"Game t={Time.time:F2} scale={Time.timeScale} cursor={Cursor.lockState} panels={Or(panels)} player={player.position} yaw={Math.Atan2(player.forward.x, player.forward.z) * 180 / Math.PI:F0} pitch={Math.Asin(-view.y) * 180 / Math.PI + 0:F0} health={hud.health.GetCurrentHealth()} bar={hud.slider.value} face={Or(hud.face.sprite?.name)} hand={Or(ultimate.leftHand.lastTrigger)} book={Or(ultimate.book.lastTrigger)}");
        // Instantiate names a top-level copy "Barrier(Clone)", which is the name sought here; its
        // progress is rounded to 2 places.
        status += GameObject.Find("Zone") == null ? " zone=gone" : Invariant($" barrier={(barrier == null ? "-" : Math.Round(barrier.GetComponent<Renderer>().material.GetFloat("_Progress"), 2))}");
        status += Invariant($" island={fade.GetFloat("_Progress")}");
        foreach (EnemyStateManager enemy in Object.FindObjectsOfType<EnemyStateManager>())
        {
            // Reading materials makes the renderer copy its materials under names ending in "
            // (Instance)", so the face is matched by that name.
            Material face = enemy.GetComponentInChildren<Renderer>().materials.First(m => m.name == "Face (Instance)");
            status += Invariant($" | enemy {enemy.transform.position} hp={enemy.GetComponent<Health>().GetCurrentHealth()} {Or(enemy.GetComponentInChildren<Animator>().lastTrigger)} face={Or(face.GetTexture("_Texture")?.name)}");
        }
        return status;
    }

    static string Or(string text) => string.IsNullOrEmpty(text) ? "-" : text;

    static string Invariant(FormattableString text) => FormattableString.Invariant(text);
}
