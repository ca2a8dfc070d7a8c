// Stand-in for UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems,
// UnityEngine.SceneManagement and UnityEngine.Audio: buttons hold their listeners, images their
// sprite, colour and fill; scenes load through Engine; mixers keep the snapshot chosen.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke()
		{
			foreach (UnityAction a in listeners.ToArray())
			{
				try { a(); }
				catch (Exception e) { Engine.LogException(e); }
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] float m_FillAmount = 1;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class Button : Behaviour
	{
		[SerializeField] bool m_Interactable = true;
		public UnityEvent onClick { get; } = new UnityEvent();
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
	}

	/// <summary>There is no renderer, so a raycast hits nothing.</summary>
	public class GraphicRaycaster : Behaviour
	{
		public void Raycast(EventSystems.PointerEventData eventData, List<EventSystems.RaycastResult> resultAppendList) { }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour { }

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position { get; set; }
	}

	public struct RaycastResult { }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
		public string name { get; }
		public int buildIndex { get; }
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() { return Engine.ActiveScene; }
		public static void LoadScene(string sceneName) { Engine.LoadLater(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadAsync(sceneName); }
		internal static void RaiseLoaded(Scene scene)
		{
			if (sceneLoaded == null) return;
			foreach (UnityAction<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
			{
				// The mode is always Single here; Unity passes the mode the scene was loaded with.
				try { h(scene, LoadSceneMode.Single); }
				catch (Exception e) { Engine.LogException(e); }
			}
		}
		internal static void ClearHandlers() { sceneLoaded = null; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }

	public class AudioMixerSnapshot : Object
	{
		internal AudioMixer mixer;
		/// <summary>
		/// Switches at once and ignores timeToReach; Unity blends to the snapshot over that time.
		/// </summary>
		public void TransitionTo(float timeToReach) { mixer.CurrentSnapshot = name; }
	}

	public class AudioMixer : Object
	{
		readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();
		readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();
		public readonly Dictionary<string, float> Floats = new Dictionary<string, float>();
		/// <summary>The snapshot last transitioned to.</summary>
		public string CurrentSnapshot { get; internal set; }
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			if (!snapshots.TryGetValue(name, out AudioMixerSnapshot s)) snapshots[name] = s = new AudioMixerSnapshot { name = name, mixer = this };
			return s;
		}
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			// Any sub-path gets a group made on first request, so one group is always returned;
			// Unity returns only groups that exist in the mixer, and can return none.
			if (!groups.TryGetValue(subPath, out AudioMixerGroup g)) groups[subPath] = g = new AudioMixerGroup { name = subPath };
			return new[] { g };
		}
		/// <summary>
		/// Always succeeds; Unity returns false when the mixer exposes no parameter with that name.
		/// </summary>
		public bool SetFloat(string name, float value) { Floats[name] = value; return true; }
	}
}
