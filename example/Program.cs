using System;

/// <summary>
/// The host: starts the game's scene, then runs one command a line from standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Host.Run(line);
            if (!string.IsNullOrEmpty(output))
            {
                Console.WriteLine(output);
            }
        }
    }
}
