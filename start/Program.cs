// The start program: it does the engine's part. It builds the scenes (Scenes.cs), runs the frame
// loop and reads one command a line; after each it prints the log and what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	static void Main()
	{
		Start();
		Console.Write(Screen());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Console.Write(Run(line));
	}

	public static void Start()
	{
		Engine.Start(Scenes.names, Scenes.Build);
		Engine.Frame();
	}

	/// <summary>Runs one command and returns what the player sees after it.</summary>
	public static string Run(string line)
	{
		string[] words = line.Trim().Split(' ');
		float a = words.Length > 2 ? Number(words[words.Length - 2]) : 0, b = words.Length > 1 ? Number(words.Last()) : 0;
		GameObject target = words.Length > 1 ? Engine.Objects.LastOrDefault(go => go.name == words[1]) : null;
		if ((words[0] == "tap" || words[0] == "slide") && target == null) return "no active" + line.Substring(words[0].Length) + "\n";
		if (words[0] == "touch" && Camera.main == null) return "no ground to touch here\n";
		switch (words[0])
		{
			case "tap":
				target.SendMessage("OnClick");
				break;
			case "slide":
				UISlider slider = target.GetComponent<UISlider>();
				slider.value = b;
				if (slider.onDragFinished != null) slider.onDragFinished();
				break;
			case "key":
				Input.pressed = KeyCode.Escape;
				break;
			case "tilt":
				Input.acceleration = new Vector3(a, b, 0);
				break;
			case "touch":
				Vector3 view = Camera.main.WorldToViewportPoint(new Vector3(a, 0, b));
				Input.mousePosition = new Vector3(view.x * UnityEngine.Screen.width, view.y * UnityEngine.Screen.height, 0);
				Input.touching = true;
				break;
			case "release":
				Input.touching = false;
				break;
			case "pause":
			case "resume":
				Engine.Pause(words[0] == "pause");
				break;
			case "wait":
				Engine.Wait(b);
				return Screen();
			case "quit":
				Engine.quit = true;
				return "";
			default:
				return "commands: tap NAME, slide NAME VALUE, key escape, tilt X Y, touch X Z, release, pause, resume, wait SECONDS, quit\n";
		}
		Engine.Frame();
		return Screen();
	}

	static float Number(string word)
	{
		float value;
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	/// <summary>The log since the last command, then the active labels and sliders, the hero, the enemies and the items.</summary>
	static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (string entry in Engine.log) sb.AppendLine("log: " + entry);
		Engine.log.Clear();
		foreach (GameObject go in Engine.Objects)
		{
			if (go.GetComponent<UILabel>() && go.GetComponent<UILabel>().text != "") sb.AppendLine("label " + go.name + ": " + go.GetComponent<UILabel>().text);
			if (go.GetComponent<UISlider>()) sb.AppendLine("slider " + go.name + ": " + go.GetComponent<UISlider>().value.ToString("0.00", CultureInfo.InvariantCulture));
			if (go.GetComponent<UIToggle>()) sb.AppendLine("toggle " + go.name + ": " + go.GetComponent<UIToggle>().value);
			if (go.CompareTag("Player")) sb.AppendLine("hero at " + go.transform.position);
			if (go.GetComponent<EnemyAI>()) sb.AppendLine("enemy at " + go.transform.position);
			if (go.layer == LayerMask.NameToLayer("Item")) sb.AppendLine("item " + go.tag + " at " + go.transform.position);
		}
		return sb.ToString();
	}
}
