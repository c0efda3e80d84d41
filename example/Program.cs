// The host program: does the engine's part (levels, frames) and takes typed commands, one a line, in place
// of the player's mouse and keyboard and of the physics that the stand-in doesn't simulate.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Levels.Register();
		Engine.Load("Intro");
		string line;
		while ((line = Console.ReadLine()) != null && Run(line.Trim()))
		{
		}
		Engine.Quit();
	}

	private static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	private static void Frames(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++) Engine.Frame();
	}

	public static bool Run(string line)
	{
		try
		{
			return Command(line);
		}
		catch (ArgumentException e)
		{
			// A named object that isn't there is reported like an unknown command, and the next line is read.
			Console.WriteLine(e.Message);
			return true;
		}
	}

	private static bool Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		string rest = string.Join(" ", words.Skip(1));
		switch (words[0])
		{
			case "quit":
				return false;
			case "wait":
				Frames(Number(words[1]));
				break;
			case "screen":
				Console.WriteLine("screen " + Application.loadedLevelName);
				foreach (string drawn in GUI.LastFrame) Console.WriteLine("  " + drawn);
				break;
			case "click":
				GUI.press = rest;
				Engine.Frame();
				if (GUI.press != null) Console.WriteLine("nothing to click: " + rest);
				GUI.press = null;
				break;
			case "type":
				GUI.typeField = GUI.focusField = int.Parse(words[1]);
				GUI.typeText = string.Join(" ", words.Skip(2));
				Engine.Frame();
				break;
			case "slide":
				GUI.slideSlider = int.Parse(words[1]);
				GUI.slideValue = Number(words[2]);
				Engine.Frame();
				break;
			case "key":
				Input.down.Add(rest);
				Engine.Frame();
				break;
			case "hold":
				// The key stays down for the next S seconds of game time, while the commands that follow run.
				Input.heldUntil[string.Join(" ", words.Skip(1).Take(words.Length - 2))] = Time.time + Number(words[words.Length - 1]);
				break;
			case "wheel":
				Input.wheel = Number(words[1]);
				Engine.Frame();
				break;
			case "drag":
				Input.mousePosition = new Vector3(Number(words[words.Length - 2]), Number(words[words.Length - 1]), 0);
				Object(string.Join(" ", words.Skip(1).Take(words.Length - 3))).SendMessage("OnMouseDrag");
				Engine.Frame();
				break;
			case "drop":
				Object(rest).SendMessage("OnMouseUp");
				Engine.Frame();
				break;
			case "pocket":
				Pocket(Object("Ball " + words[1]), Object("Hole " + words[2]));
				break;
			case "hit":
				Object("Cushion " + words[1]).SendMessage("OnCollisionEnter", new Collision { gameObject = Object("Ball " + words[2]), relativeVelocity = new Vector3(Number(words[3]), 0, 0) });
				Engine.Frame();
				break;
			case "settle":
				foreach (GameObject go in Engine.Objects) if (go.rigidbody != null) go.rigidbody.velocity = Vector3.zero;
				Engine.Frame();
				break;
			case "send":
				Object(words[1]).SendMessage(words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
				Engine.Frame();
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
		return true;
	}

	private static GameObject Object(string name)
	{
		GameObject go = Engine.Find(name);
		if (go == null) throw new ArgumentException("no object " + name + " in " + Application.loadedLevelName);
		return go;
	}

	// The ball comes to rest in the hole; the cue ball is spat back out onto the table.
	private static void Pocket(GameObject ball, GameObject hole)
	{
		ball.transform.position = hole.transform.position;
		ball.rigidbody.velocity = Vector3.zero;
		hole.SendMessage("OnTriggerEnter", ball.collider);
		hole.SendMessage("OnTriggerStay", ball.collider);
		if (ball.name == "Ball 0")
		{
			hole.SendMessage("OnTriggerStay", ball.collider);
			ball.transform.position = new Vector3(hole.transform.position.x, 0, -6);
		}
		Engine.Frame();
		if (ball.name != "Ball 0") ball.rigidbody.velocity = Vector3.zero;
	}
}
