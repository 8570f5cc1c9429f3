// Starts the game as the engine would and reads the player's commands, one a line.
using System;
using System.Text;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        using (var host = new Host(Console.Out))
        {
            Console.WriteLine("Commands: show, click NAME, type NAME TEXT, toggle NAME, slide NAME VALUE, tap ROW COL, wait SECONDS, event NAME METHOD, quit");
            string line;
            while ((line = Console.ReadLine()) != null && host.Execute(line))
            {
            }
        }
    }
}
