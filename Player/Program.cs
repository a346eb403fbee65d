using System;

/// <summary>
/// Starts the game and reads one command a line from standard input (click NAME [N], tap,
/// set NAME VALUE, wait SECONDS), printing the screen after each. The end of input quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var player = new Player();
        player.Boot();
        player.Wait(1f);
        Console.Write(player.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(player.Command(line));
        }
        player.Quit();
    }
}
