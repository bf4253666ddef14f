// The start: Unity's part only. It makes the boot object the scene would hold (GameManager) and hands
// over to the player loop, which runs frames and reads one command a line from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        new GameObject("GameManager").AddComponent<GameManager>();
        Host.PlayerLoop.Run(Console.In);
    }
}
