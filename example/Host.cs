// The example host: registers the game's assets and scenes, boots the loader, runs frames, feeds
// the finger and keys from commands, and shows the screen as text. Tests use it the same way.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class Host
	{
		public const string AdsDataHost = "ads-data.example";

		/// <summary>Resets the world (PlayerPrefs in dataPath), registers assets and scenes, starts the ads-data stand-in and boots the loader.</summary>
		public static void Start(string dataPath, int? seed = null)
		{
			UnityEngine.Engine.Reset(dataPath);
			if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
			Assets.Register();
			Scenes.Register();
			AdsData.AdsDataServer.StartAndMap(AdsDataHost);
			UnityEngine.Engine.Boot("loader");
		}

		public static string SceneName { get { return UnityEngine.Engine.ActiveScene.name; } }

		public static void Wait(float seconds) { UnityEngine.Engine.RunSeconds(seconds); }

		static Vector2 Centre { get { return new Vector2(Screen.width / 2f, Screen.height / 2f); } }

		public static void Touch() { UnityEngine.Engine.SetFinger(true, Centre); UnityEngine.Engine.RunFrames(1); }
		public static void Release() { UnityEngine.Engine.SetFinger(false, Centre); UnityEngine.Engine.RunFrames(1); }
		public static void Tap() { UnityEngine.Engine.SetFinger(true, Centre); Wait(0.05f); UnityEngine.Engine.SetFinger(false, Centre); UnityEngine.Engine.RunFrames(1); }

		/// <summary>A quick drag of 40% of the screen's width, then a lift.</summary>
		public static void Swipe(bool left)
		{
			float distance = Screen.width * 0.4f * (left ? -1 : 1);
			for (int i = 0; i <= 4; i++)
			{
				UnityEngine.Engine.SetFinger(true, Centre + new Vector2(distance * i / 4f, 0));
				UnityEngine.Engine.RunFrames(1);
			}
			UnityEngine.Engine.SetFinger(false, Centre + new Vector2(distance, 0));
			UnityEngine.Engine.RunFrames(1);
		}

		public static void Escape() { UnityEngine.Engine.PressKey(KeyCode.Escape); UnityEngine.Engine.RunFrames(1); }

		static IEnumerable<Button> Buttons()
		{
			foreach (GameObject go in UnityEngine.Engine.Objects)
				if (go.activeInHierarchy && go.GetComponent<Button>() is Button b && b.enabled) yield return b;
		}

		/// <summary>Presses the active, interactable button of that name (the index-th one when several share it).</summary>
		public static bool Click(string name, int index = 1)
		{
			Button b = Buttons().Where(x => x.name == name && x.interactable).Skip(index - 1).FirstOrDefault();
			if (b == null) return false;
			b.onClick.Invoke();
			UnityEngine.Engine.RunFrames(1);
			return true;
		}

		/// <summary>The active text of that object (under a parent of that name, if given), or null.</summary>
		public static string TextOf(string name, string parent = null)
		{
			foreach (GameObject go in UnityEngine.Engine.Objects)
				if (go.name == name && go.activeInHierarchy && go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI t
					&& (parent == null || (go.transform.parent != null && go.transform.parent.name == parent))) return t.text;
			return null;
		}

		/// <summary>"scene: NAME", then "NAME: text" for each active text and "[NAME]" for each active button (with its sprite).</summary>
		public static string ScreenText()
		{
			List<string> lines = new List<string> { "scene: " + SceneName };
			foreach (GameObject go in UnityEngine.Engine.Objects)
			{
				if (!go.activeInHierarchy) continue;
				if (go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI t && t.enabled && t.text.Length > 0) lines.Add(go.name + ": " + t.text.Replace("\n", " / "));
				if (go.GetComponent<Button>() is Button b && b.enabled)
				{
					Sprite sprite = go.GetComponent<Image>() != null ? go.GetComponent<Image>().sprite : null;
					lines.Add("[" + go.name + "]" + (b.interactable ? "" : " (disabled)") + (sprite != null ? " " + sprite.name : ""));
				}
			}
			return string.Join("\n", lines);
		}

		/// <summary>Runs one command line; false when the example should end.</summary>
		public static bool Run(string line)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return true;
			switch (words[0])
			{
				case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
				case "touch": Touch(); break;
				case "release": Release(); break;
				case "tap": Tap(); break;
				case "swipe": Swipe(words.Length > 1 && words[1] == "left"); break;
				case "click":
					int index = words.Length > 2 && int.TryParse(words[2], out int n) ? n : 1;
					if (words.Length < 2 || !Click(words[1], index)) Console.WriteLine("no active button named " + (words.Length > 1 ? words[1] : "?"));
					break;
				case "escape": Escape(); break;
				case "pause": UnityEngine.Engine.SendPause(true); break;
				case "resume": UnityEngine.Engine.SendPause(false); break;
				case "screen": Console.WriteLine(ScreenText()); break;
				default: Console.WriteLine("unknown command: " + line.Trim()); break;
			}
			return !UnityEngine.Engine.QuitRequested;
		}
	}
}
