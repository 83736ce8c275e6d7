using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's time, input, scene and singletons are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the scenes as the example host builds them, through the host's own steps.
static class Play
{
    public static GManager gm => GManager.instance;
    public static string Scene => SceneManager.GetActiveScene().name;

    // A returning player's Game skips the intro; its fade is over after 62 frames.
    public static void Load(string scene, bool returning = true)
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        if (returning) PlayerPrefs.SetInt("tutoriel", 1);
        Engine.Load(scene);
        if (scene == "Game" && returning) Run("62");
    }

    public static void Run(params string[] steps)
    {
        foreach (var step in steps) Program.Apply(step);
    }

    public static T[] All<T>() => Object.FindObjectsOfType<T>();
    public static T Named<T>(string name) where T : Component => All<T>().Single(c => c.gameObject.name == name);

    public static void Place(Component c, float x, float y) => c.transform.position = new Vector3(x, y, 0);
}
