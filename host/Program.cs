// The host's start: `dotnet run --project host [--platform IPhonePlayer]`, then commands on standard input, one a line.
using System;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		RuntimePlatform platform = RuntimePlatform.Android;
		for (int i = 0; i < args.Length - 1; i++)
			if (args[i] == "--platform" && !Enum.TryParse(args[i + 1], out platform))
			{
				Console.Error.WriteLine("unknown platform " + args[i + 1]);
				return 2;
			}
		UnityEngine.Random.InitState(Environment.TickCount);
		Session session = new Session(platform, true);
		string line;
		while ((line = Console.ReadLine()) != null)
			session.Run(line);
		return 0;
	}
}
