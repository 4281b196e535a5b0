// The start: plays the engine's part, building the scenes and running their frames on typed commands.
using System;
using System.Globalization;
using UnityEngine;

// Invariant culture makes float.Parse read numbers such as "1.5" the same way on every machine.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Engine.build = Scenes.Build;
Engine.Load("title");
Scenes.Frame();
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
	string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	try
	{
		if (w[0] == "show") Show();
		else if (w[0] == "wait") Scenes.Wait(float.Parse(w[1]));
		else
		{
			if (w[0] == "press" || w[0] == "move")
			{
				Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
				Input.buttonDown = w[0] == "press";
			}
			else if (w[0] == "release") Input.buttonUp = true;
			else if (w[0] == "key" && w[1] == "escape") Input.escape = true;
			else if (w[0] == "send") Send(w);
			else if (w[0] == "destroy") UnityEngine.Object.Destroy(Find(w[1..]));
			else if (w[0] == "pref") PlayerPrefs.SetInt(w[1], int.Parse(w[2]));
			else throw new FormatException();
			// Each input command gets exactly one frame, so a press, release or escape flag is
			// read by that frame's Update calls and then cleared. Show and wait add no such frame.
			Scenes.Frame();
		}
	}
	catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
	{
		Console.WriteLine("usage: press X Y | move X Y | release | key escape | send OBJECT METHOD [INT] | destroy OBJECT | pref KEY INT | wait SECONDS | show");
	}
}

// A name with spaces, such as "Main Camera", arrives split and is joined again. A missing or
// inactive name raises FormatException, which prints the usage line.
GameObject Find(string[] name) => GameObject.Find(string.Join(" ", name)) ?? throw new FormatException();

void Send(string[] w)
{
	bool hasValue = int.TryParse(w[^1], out int value);
	// "send bou00 DelPlayer 2" takes 2 as the value and index 2 as the method. "send TitleDirector
	// goGame" has no value, so the method is again index 2.
	int method = w.Length - (hasValue ? 2 : 1);
	Find(w[1..method]).SendMessage(w[method], hasValue ? value : null);
}

void Show()
{
	Console.WriteLine("scene " + Application.loadedLevelName);
	foreach (GameObject g in Engine.objects)
	{
		if (g.activeInHierarchy) Console.WriteLine($"{g.name} {g.transform.position} {g.tag} {g.GetComponent<UILabel>()?.text} {g.animation?.playing}".TrimEnd());
	}
}
