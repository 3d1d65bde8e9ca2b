using System;
using System.IO;
using UnityEngine;

// Usage: example [WIDTH HEIGHT], then commands on standard input until it ends or the game quits.
public static class Program
{
    public static void Main(string[] args)
    {
        PlayerPrefs.path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        Scene.Build(args.Length > 1 ? int.Parse(args[0]) : 640, args.Length > 1 ? int.Parse(args[1]) : 960);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Scene.Command(line);
    }
}
