// Stand-in for Unity 4's Camera (a top-down view, or the flat view of an orthographic UI camera),
// Animator (named states), ParticleSystem, audio (logged, not played) and the blank render assets.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		/// <summary>Half the height of the view in world units.</summary>
		public float orthographicSize = 5;
		/// <summary>An orthographic camera looks along z (the UI); any other looks straight down.</summary>
		public bool orthographic;
		public int cullingMask = -1;

		public static Camera main
		{
			get { return Engine.Objects.Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c); }
		}

		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			float up = orthographic ? d.y : d.z;
			return new Vector3((d.x / (orthographicSize * Aspect) + 1) / 2, (up / orthographicSize + 1) / 2, orthographic ? d.z : -d.y);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float x = (v.x * 2 - 1) * orthographicSize * Aspect, up = (v.y * 2 - 1) * orthographicSize;
			return transform.position + (orthographic ? new Vector3(x, up, v.z) : new Vector3(x, -v.z, up));
		}

		public Ray ScreenPointToRay(Vector3 screen)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(screen.x / Screen.width, screen.y / Screen.height, 0));
			return new Ray(origin, orthographic ? Vector3.forward : Vector3.down);
		}
	}

	public sealed class RuntimeAnimatorController : Object { }
	public sealed class Material : Object { }

	public sealed class Renderer : Component
	{
		public Material material;
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		public bool IsName(string name) { return this.name == name; }
	}

	/// <summary>
	/// Plays "Walk" until a trigger plays its own state for TRIGGER_TIME or a true bool holds its
	/// state; "Die" stays. A new controller starts again from "Walk".
	/// </summary>
	public sealed class Animator : Behaviour
	{
		public const float TRIGGER_TIME = 0.5f;
		RuntimeAnimatorController controller;
		string trigger;
		float triggerEnd;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<int, float> weights = new Dictionary<int, float>();

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set { controller = value; trigger = null; bools.Clear(); }
		}

		public void SetTrigger(string name) { trigger = name; triggerEnd = Time.time + TRIGGER_TIME; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetLayerWeight(int layer, float weight) { weights[layer] = weight; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			string state = "Walk";
			if (trigger == "Die") state = trigger;
			else if (bools.Any(b => b.Value)) state = bools.First(b => b.Value).Key;
			else if (trigger != null && Time.time < triggerEnd) state = trigger;
			return new AnimatorStateInfo { name = "Base Layer." + state };
		}
	}

	public sealed class ParticleSystem : Component
	{
		public float duration = 1;
		float end;

		public bool isPlaying { get { return Time.time < end; } }
		public void Play() { end = Time.time + duration; Debug.Log("effect " + gameObject.name); }
	}

	public sealed class AudioClip : Object { }

	public static class AudioListener
	{
		/// <summary>The volume of all sound.</summary>
		public static float volume = 1;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop;
		public float volume = 1;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = loop; Log(clip); }
		public void Stop() { if (playing) Debug.Log("sound stop " + clip.name); playing = false; }
		public void PlayOneShot(AudioClip clip) { Log(clip); }

		void Log(AudioClip clip)
		{
			Debug.Log("sound " + clip.name + (loop ? " loop" : "") + " volume " + AudioListener.volume * volume + (mute ? " muted" : ""));
		}
	}
}
