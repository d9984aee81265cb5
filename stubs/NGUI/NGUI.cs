// Stand-in for NGUI: widgets that hold their values, buttons, toggles and sliders with their
// callbacks, tweens that run on the frame loop, and the localization file. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();
	[SerializeField] Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public static void Add(List<EventDelegate> list, Callback call)
	{
		if (!list.Any(d => d.callback == call)) list.Add(new EventDelegate(call));
	}

	public static void Set(List<EventDelegate> list, Callback call)
	{
		list.Clear();
		list.Add(new EventDelegate(call));
	}

	public static void Remove(List<EventDelegate> list, Callback call) { list.RemoveAll(d => d.callback == call); }

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.callback();
	}
}

public class UILabel : MonoBehaviour
{
	public string text = "";
	public int fontSize = 30;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UISlider : MonoBehaviour
{
	public delegate void OnDragFinished();
	public OnDragFinished onDragFinished;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1;

	public float value
	{
		get { return mValue; }
		set
		{
			value = Math.Max(0, Math.Min(1, value));
			if (mValue == value) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}
}

/// <summary>A click flips it; its starting value is announced on Start.</summary>
public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mValue;

	public bool value
	{
		get { return mValue; }
		set { mValue = value; EventDelegate.Execute(onChange); }
	}

	void Start() { value = mValue; }
	void OnClick() { value = !value; }
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	void OnClick() { EventDelegate.Execute(onClick); }
}

/// <summary>Lines up its active children from the top, CELL_HEIGHT apart.</summary>
public class UIGrid : MonoBehaviour
{
	public const float CELL_HEIGHT = 80;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf))
			child.localPosition = new Vector3(0, -CELL_HEIGHT * i++, 0);
	}
}

/// <summary>
/// Enabled only while playing: runs from its start to its end over duration, then disables itself
/// and calls onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;

	protected UITweener() { enabledField = false; }

	protected abstract void Sample(float factor);

	void Update()
	{
		factor = Math.Min(1, factor + Time.deltaTime / duration);
		Sample(factor);
		if (factor < 1) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	/// <summary>Plays on from where it stands; a finished tween starts again.</summary>
	public void PlayForward()
	{
		if (factor >= 1) factor = 0;
		enabled = true;
	}

	public void ResetToBeginning() { factor = 0; Sample(0); }
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 0, value = 1;
	protected override void Sample(float f) { value = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

/// <summary>Marks the camera that draws the UI; currentCamera is that camera.</summary>
public class UICamera : MonoBehaviour
{
	public static Camera currentCamera
	{
		get { UICamera ui = UnityEngine.Object.FindObjectOfType<UICamera>(); return ui ? ui.GetComponent<Camera>() : null; }
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.layer = parent.layer;
		return go;
	}

	public static Camera FindCameraForLayer(int layer)
	{
		return Engine.Objects.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c && (c.cullingMask & (1 << layer)) != 0);
	}
}

/// <summary>Reads the languages from the header of Resources/Localization ("KEY,English,Japanese").</summary>
public static class Localization
{
	public static string language;

	public static string[] knownLanguages
	{
		get { return File.ReadLines(Engine.Path("Localization")).First().Split(',').Skip(1).ToArray(); }
	}
}
