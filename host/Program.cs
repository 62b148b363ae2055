// The start: what the Unity player did. It registers the scene builders, loads MainMenu and runs frames,
// reading one command a line from standard input or from a file named on the command line.
using System;
using System.IO;

namespace CurlingHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Options options = Options.Parse(args);
			if (options == null)
			{
				Console.Error.WriteLine("usage: curling [--language NAME] [--data DIR] [--platform NAME] [--seed N] [COMMAND-FILE]");
				return 2;
			}
			Session session = new Session(options, Console.Out);
			TextReader input = options.commandFile != null ? new StreamReader(options.commandFile) : Console.In;
			bool echo = options.commandFile != null || Console.IsInputRedirected;
			string line;
			while (!session.Ended && (line = input.ReadLine()) != null)
			{
				if (echo && line.Trim().Length > 0) Console.Out.WriteLine("> " + line.Trim());
				string error = session.Run(line);
				if (error != null) Console.Out.WriteLine("error: " + error);
			}
			return 0;
		}
	}
}
