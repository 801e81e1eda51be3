using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts keep static instances: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh scene built by the example, with no saved state.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        Start();
    }

    /// <summary>
    /// The program's start; a second call is a restart that keeps what was saved.
    /// </summary>
    protected static void Start()
    {
        Engine.Clear();
        GameScene.Build();
        Engine.Load();
        Engine.Run(60);
    }

    /// <summary>
    /// A click, then a second and a half of frames.
    /// </summary>
    protected static void Click(Action click)
    {
        click();
        Engine.Run(90);
    }

    protected static T Find<T>(string name) => GameScene.Find(name).GetComponent<T>();

    protected static bool Shown(GameObject go) => go.activeInHierarchy;

    protected static MenuManager Menu => MenuManager.instance;

    protected static LevelSelectionMenu Select => Find<LevelSelectionMenu>("LevelSelectionMenu");

    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
