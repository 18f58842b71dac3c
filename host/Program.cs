// The host's main: registers the levels, loads "Adventure" as Unity loads the first scene, then runs the frame loop
// at a fixed frame time, taking one line of standard input at a time (tap, drag, click, wait, dump, quit).
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Levels.Register();
		Application.LoadLevel("Adventure");

		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Add(line);
			lines.Add("quit");
		});
		reader.IsBackground = true;
		reader.Start();

		Device device = new Device();
		int frameMs = (int)(Engine.FrameTime * 1000f);
		while (!Engine.QuitRequested && !device.Quit)
		{
			string line;
			if (device.Ready && lines.TryTake(out line))
				device.Run(line);
			device.BeforeFrame();
			Engine.Step();
			Thread.Sleep(frameMs);
		}
		return 0;
	}
}
