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

    protected static MainApp App { get { return MainApp.instance; } }
    protected static CarRace Car { get { return CarRace.instance; } }
    protected static GameObject Find(string path) { return GameObject.Find(path); }
    protected static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
    protected static string SpriteName(string path) { return Find(path).GetComponent<UISprite>().spriteName; }
    protected static bool Shown(string path) { return Find(path) != null; }
    protected static GroundObjectControl Ground { get { return Find("Road/line").GetComponent<GroundObjectControl>(); } }
    protected static AnimationState Road { get { return Find("Road/line").GetComponent<Animation>()["line"]; } }

    // Puts a copy of the prefab on the road in the lane, at the world depth z (the car takes
    // what is between 0.6 and 3.5).
    protected static GameObject Place(GameObject prefab, int lane, float z)
    {
        var line = Find("Road/line").transform;
        var go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.transform.parent = line;
        go.transform.localPosition = new Vector3(CarRace.fWayPos[lane], z * 1000 - line.localPosition.y);
        return go;
    }
}
