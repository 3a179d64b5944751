// The start: what the engine's player does. It registers the scenes, loads the first one,
// "Intro", and runs the frame loop with the text console on standard input and output.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return Run("Intro");
        }

        public static int Run(string firstScene)
        {
            Scenes.Register();
            TextConsole console = new TextConsole(Console.Out);
            console.Load(firstScene);
            return console.Run(Console.In);
        }
    }
}
