// The start: boots the game at build index 0, then reads one command a line from standard input (see README.md).
using System;

namespace GameHost
{
    public static class Program
    {
        public static void Main()
        {
            Game.Boot();
            string line;
            while (!Game.Quit && (line = Console.ReadLine()) != null)
            {
                string output = Game.Execute(line);
                if (output.Length > 0) Console.Write(output);
            }
        }
    }
}
