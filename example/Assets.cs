// The game's assets as the host registers them under their Resources paths: 8 difficulty levels
// with corridor blocks, 8 menu levels, 24 skins (a Normal, a Superior and a Legendary skin per
// level), the rate-us popups, a cross-promotion ad and the audio mixer. Art is blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using static Example.Build;

namespace Example
{
	public static class Assets
	{
		public const float BlockHeight = 10f;
		public static AudioMixer Mixer { get; private set; }
		public static CrossPromotionAd PromotedGame { get; private set; }
		public static List<CTA_TwoButtons> RateUsPopups { get; private set; }
		public static Dictionary<string, GameObject> Prefabs { get; private set; }

		static readonly string[] levelNames = { "Genesis", "Descent", "Inferno", "Abyss", "Torment", "Chaos", "Oblivion", "Hell" };
		static readonly Color[] levelColors =
		{
			new Color(0.2f, 0.5f, 0.9f, 1), new Color(0.3f, 0.8f, 0.4f, 1), new Color(0.9f, 0.6f, 0.1f, 1), new Color(0.6f, 0.2f, 0.8f, 1),
			new Color(0.9f, 0.2f, 0.3f, 1), new Color(0.1f, 0.8f, 0.8f, 1), new Color(0.8f, 0.8f, 0.2f, 1), new Color(0.9f, 0.1f, 0.1f, 1)
		};

		public static void Register()
		{
			Mixer = new AudioMixer { name = "MainMixer" };
			Prefabs = new Dictionary<string, GameObject>();
			UnityEngine.Engine.BeginBuild();
			for (int level = 0; level < 8; level++) RegisterLevel(level);
			for (int i = 0; i < 24; i++) RegisterSkin(i);
			UnityEngine.Engine.EndBuild();

			RateUsPopups = new List<CTA_TwoButtons>
			{
				Popup("ENJOYING THE GAME?", "DO YOU LIKE FLYING THROUGH HELL?", "", "NOT REALLY", "YES!"),
				Popup("RATE US", "THEN PLEASE RATE US ON THE STORE.", "IT ONLY TAKES A MOMENT.", "LATER", "RATE"),
				Popup("FEEDBACK", "WOULD YOU TELL US WHAT TO IMPROVE?", "", "NO, THANKS", "SEND E-MAIL")
			};
			PromotedGame = new CrossPromotionAd { name = "PromotedGame", appIdentifier = "com.studio.example.othergame", adImageLandscape = new Sprite { name = "promo-landscape" } };
		}

		static CTA_TwoButtons Popup(string title, string body, string body2, string right, string left)
		{
			PopupSystem.PopupManager.PopUpButton rb = new PopupSystem.PopupManager.PopUpButton { Text = right, ButtonColor = Color.white, TextColor = Color.black };
			PopupSystem.PopupManager.PopUpButton lb = new PopupSystem.PopupManager.PopUpButton { Text = left, ButtonColor = Color.black, TextColor = Color.white };
			return Set(new CTA_TwoButtons { name = "CTA-" + title }, "titleText", title, "titleTextSize", 48f, "bodyTextList", new List<string> { body, body2 }, "bodyTextSize", 36f, "rightButton", rb, "leftButton", lb);
		}

		/// <summary>A corridor: a trigger box the size of the block on its root, solid walls above and below.</summary>
		static GameObject Block(string name, float width)
		{
			GameObject b = Obj(name, null, typeof(SpriteRenderer), typeof(BoxCollider2D));
			BoxCollider2D box = b.GetComponent<BoxCollider2D>();
			box.size = new Vector2(width, BlockHeight);
			box.isTrigger = true;
			foreach (float side in new[] { 1f, -1f })
			{
				GameObject wall = Obj(side > 0 ? "WallTop" : "WallBottom", b.transform, typeof(BoxCollider2D));
				wall.transform.localPosition = new Vector3(0, side * (BlockHeight / 2 + 0.5f), 0);
				wall.GetComponent<BoxCollider2D>().size = new Vector2(width, 1);
			}
			return UnityEngine.Engine.MakePrefab(b);
		}

		static ColorPalette Palette(Color c)
		{
			Color dark = new Color(c.r * 0.4f, c.g * 0.4f, c.b * 0.4f, 1), bright = new Color(1 - (1 - c.r) * 0.4f, 1 - (1 - c.g) * 0.4f, 1 - (1 - c.b) * 0.4f, 1);
			return new ColorPalette
			{
				normalBaseColor = c, normalColorPalette = new[] { c, bright, dark },
				brightBaseColor = bright, brightColorPalette = new[] { bright, c, bright },
				darkBaseColor = dark, darkColorPalette = new[] { dark, dark, c }
			};
		}

		static void RegisterLevel(int level)
		{
			string n = (level + 1).ToString("00");
			float phaseTime = 6 + level;
			LevelPhase[] phases = new LevelPhase[3];
			for (int p = 0; p < phases.Length; p++)
			{
				GameObject[] blocks = new GameObject[4];
				for (int b = 0; b < blocks.Length; b++) blocks[b] = Block("L" + n + "-P" + p + "-Block" + b, 8 + 2 * b);
				phases[p] = new LevelPhase { name = "L" + n + "-Phase" + p, levelBlocks = blocks };
			}
			GameObject[] connectors = new GameObject[3];
			for (int c = 0; c < connectors.Length; c++) connectors[c] = Block("L" + n + "-Connector" + c, 6);
			DifficultyLevel d = new DifficultyLevel
			{
				playerMinSpeedMult = 1f + 0.1f * level,
				playerMaxSpeedMult = 1.3f + 0.15f * level,
				moneyEarnedPerSecond = level + 1,
				difficultyCurve = AnimationCurve.Linear(0, 0, 1, 1),
				initialBlocks = new[] { Block("L" + n + "-Initial", 20) },
				phases = phases,
				phaseStartTimes = new[] { 0, phaseTime, 2 * phaseTime },
				phaseEndTimes = new[] { phaseTime, 2 * phaseTime, 3 * phaseTime + 9 },
				phaseConnectors = connectors,
				numberOfPhases = phases.Length,
				loopPhasesTime = 15,
				colorPalette = Palette(levelColors[level]),
				backgroundMusic = new BackgroundMusic { musicClip = new AudioClip { name = "music-level" + n }, pitch = 1, bpm = 120 },
				endingBlock = Block("L" + n + "-Ending", 12)
			};
			UnityEngine.Engine.RegisterAsset("DifficultyLevels/Level" + n, d);
			UnityEngine.Engine.RegisterAsset("MenuLevels/Level" + n, new LevelMenuData
			{
				Name = levelNames[level],
				BackgroundVelocity = 0.5f + 0.1f * level,
				MusicClip = new AudioClip { name = "menu-music-level" + n },
				BackgroundColor = levelColors[level]
			});
		}

		static void RegisterSkin(int i)
		{
			string id = "sk" + i.ToString("000");
			Skin s = new Skin
			{
				SkinName = i == 0 ? "Classic" : "Craft " + i,
				SkinID = id,
				SkinType = (Skin.SkinTypeEnum)(i % 3),
				SkinLevel = i / 3,
				SkinSprite = new Sprite { name = "sprite-" + id },
				SizeMultiplier = 1
			};
			if (i % 3 == 2) s.CustomPalette = Palette(new Color(1, 0.84f, 0, 1));
			if (id == "sk015")
			{
				GameObject glove = Obj("ToonGloveMan", null, typeof(SpriteRenderer), typeof(ToonGloveController));
				Set(glove.GetComponent<ToonGloveController>(), "pos", new Vector2(0, 0));
				s.CustomFx = new[] { UnityEngine.Engine.MakePrefab(glove) };
			}
			UnityEngine.Engine.RegisterAsset("Skins/" + id, s);
		}
	}
}
