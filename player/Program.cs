using System;

namespace Player
{
    /// <summary>
    /// Starts the game as the Unity player would and reads typed commands, one a line, from
    /// standard input (see Commands).
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Start.Boot();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string output = Commands.Run(line);
                if (output == null) break;
                if (output.Length > 0) Console.WriteLine(output);
            }
        }
    }
}
