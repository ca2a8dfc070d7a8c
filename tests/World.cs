// Test helpers: each test gets a fresh world (objects, statics, PlayerPrefs in a temp folder) and
// runs the game through the example host's builders, as the program joins it.
using System;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public abstract class World : IDisposable
	{
		protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "flyer-tests-" + Guid.NewGuid().ToString("N"));

		/// <summary>Boots the loader and waits until the main menu runs.</summary>
		protected void BootToMenu(int seed = 1)
		{
			// The store keeps its controller in statics for the whole process, as one app launch
			// would; each test is a new launch.
			typeof(IAPManager).GetField("m_StoreController", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			typeof(IAPManager).GetField("m_StoreExtensionProvider", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			Host.Start(DataPath, seed);
			Host.Wait(5);
			Assert.Equal("main_menu", Host.SceneName);
		}

		/// <summary>Starts the game again on the same saved data, as a second run of the program.</summary>
		protected void Restart(int seed = 2)
		{
			UnityEngine.Engine.SendQuit();
			BootToMenu(seed);
		}

		/// <summary>Taps the selected level and waits for the countdown to end.</summary>
		protected void PlaySelected()
		{
			Host.Tap();
			Host.Wait(3);
			Assert.Equal("game_scene", Host.SceneName);
		}

		protected static void Fly(float seconds)
		{
			for (float t = 0; t < seconds; t += 1f)
			{
				Host.Touch(); Host.Wait(0.5f);
				Host.Release(); Host.Wait(0.5f);
			}
		}

		public void Dispose()
		{
			UnityEngine.Engine.Reset(DataPath);
			try { Directory.Delete(DataPath, true); } catch (IOException) { }
		}
	}
}
