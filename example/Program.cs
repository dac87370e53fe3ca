// The program's start: registers the scenes, loads the first one (splash unless named) and runs
// the commands read from standard input (see Commands.cs and the README).
using System;

namespace Host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Commands.Launch(args.Length > 0 ? args[0] : "splash");
			string line;
			while (!UnityEngine.Engine.quit && (line = Console.In.ReadLine()) != null)
				Commands.Execute(line);
		}
	}
}
