// The start: does the engine host's part. Sets the data folders and the start settings, registers
// the scenes, loads "Start" and takes commands from standard input, one a line (see Runner.Execute).
// Usage: dotnet run --project host [-- --settings FILE --data-path DIR]
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string settings = null, dataPath = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--settings") settings = args[i + 1];
                else if (args[i] == "--data-path") dataPath = args[i + 1];
            }
            Runner game = Runner.Start(settings, dataPath);
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                string output = game.Execute(line);
                if (output.Length > 0) Console.Write(output);
                if (game.Quit) break;
            }
            game.Stop();
            return 0;
        }
    }
}
