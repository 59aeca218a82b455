// The host's part that the Unity engine would play: it starts at the menu and plays one frame of
// 0.1 s for each line of standard input, holding the keys that the line names ("w", "d space").
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Setup();
        SceneManager.LoadScene(0);
        string line;
        while (!Engine.QuitAsked && (line = Console.ReadLine()) != null)
        {
            var keys = new List<KeyCode>();
            foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                keys.Add(Enum.Parse<KeyCode>(word, true));
            Engine.Frame(0.1f, keys.ToArray());
        }

        foreach (var root in Engine.Roots)
            Print(root.transform, "");
        if (Engine.QuitAsked)
            Console.WriteLine("Quit");
    }

    static void Print(Transform transform, string indent)
    {
        Vector3 position = transform.position, scale = transform.localScale;
        Console.WriteLine($"{indent}{transform.gameObject.name} active={transform.gameObject.activeSelf} position=({position.x:0.##}, {position.y:0.##}, {position.z:0.##}) localScale=({scale.x:0.##}, {scale.y:0.##}, {scale.z:0.##})");
        foreach (Transform child in transform)
            Print(child, indent + "  ");
    }
}
