// The host's part: opens the first scene, runs frames until the game quits, gives the input that stdin's lines name.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
	const int TapWaitFrames = 600;   // a named object has 20 s to appear
	const int TailFrames = 150;      // frames run after input ends: 5 s

	public static int Main(string[] args)
	{
		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
				if (line.Trim().Length > 0)
					lines.Add(line.Trim());
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		TextData.debug = true;   // the game's own debug log: title states, requests
		FirstScene.Open(args.Length > 0 ? args[0] : null);

		string pending = null;
		int waited = 0, tail = 0, frames = 0;
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		while (!FrameLoop.Quitting)
		{
			FrameLoop.RunFrame();
			FirstScene.LogChanges();
			// frames are paced at the loop's step, so the game runs in real time as on a device
			int ahead = (int)(frames++ * FrameLoop.StepSeconds * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0)
				Thread.Sleep(ahead);
			if (pending == null && lines.TryTake(out pending))
				waited = 0;
			if (pending != null)
			{
				if (FirstScene.Give(pending))
				{
					Debug.Log("[start] " + (pending.Contains(" ") ? pending : "tap " + pending));
					pending = null;
				}
				else if (++waited > TapWaitFrames)
				{
					Debug.Log("[start] nothing on screen for " + pending);
					pending = null;
				}
			}
			else if (lines.IsCompleted && ++tail > TailFrames)
				break;
		}
		return 0;
	}
}
