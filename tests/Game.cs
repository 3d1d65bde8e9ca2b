using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's scene afresh, with its own PlayerPrefs file and a fixed seed.
public abstract class Game : IDisposable
{
    protected Game()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        UnityEngine.Random.InitState(7);
        Scene.Build(640, 960);
    }

    public void Dispose() { File.Delete(PlayerPrefs.path); }

    // Runs the commands as typed into the example and returns what they printed.
    protected static string Run(params string[] commands)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (var c in commands)
                Scene.Command(c);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static GameObject Find(string path) { return GameObject.Find(path); }
    protected static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
}
