// The start: plays Unity's part for the game's scripts. It loads scene 0 from the scene table,
// runs the fixed-step frame loop until the "UI" scene is up, then reads commands from standard
// input: frames N, wait SECONDS, tap PATH Script.Method [ARGS], load SCENE, tree, quit.
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var shell = new Shell(Console.Out);
            if (!shell.Boot())
            {
                Console.Out.WriteLine("boot did not reach the UI scene");
                return 1;
            }
            Console.Out.WriteLine("UI scene is up (frame " + UnityEngine.Time.frameCount + ")");
            if (!Console.IsInputRedirected) return 0;
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                if (!shell.Run(line)) break;
            }
            shell.Quit();
            return 0;
        }
    }
}
