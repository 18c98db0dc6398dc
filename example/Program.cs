using System;

/// <summary>
/// The start: dotnet run --project example -- [SCENE [STAGE LEVEL]], then one command a line.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		int scene = args.Length > 0 ? int.Parse(args[0]) : 4;
		int stage = args.Length > 2 ? int.Parse(args[1]) : 0;
		int level = args.Length > 2 ? int.Parse(args[2]) : 0;
		Driver.Boot(scene, stage, level);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Driver.Run(line);
		}
	}
}
