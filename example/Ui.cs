// The host's small building blocks for scenes: plain objects, UI in screen pixels, blank art.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Ui
{
	// A plain world object at (x, y), under parent when given.
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	// A UI object (RectTransform) centred at screen pixel (x, y), w by h.
	public static GameObject Rect(string name, GameObject parent, float x, float y, float w = 1024, float h = 768)
	{
		var go = new GameObject(name);
		var rt = go.AddComponent<RectTransform>();
		if (parent != null) go.transform.SetParent(parent.transform, false);
		rt.sizeDelta = new Vector2(w, h);
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	// A screen-space canvas covering the screen.
	public static GameObject Canvas(string name)
	{
		var go = Rect(name, null, 512, 384);
		go.AddComponent<Canvas>();
		return go;
	}

	public static Text Label(string name, GameObject parent, float x, float y, string text = "")
	{
		var t = Rect(name, parent, x, y, 300, 40).AddComponent<Text>();
		t.text = text;
		return t;
	}

	// A touch button as the scenes have them: RawImage + AkButtonResponder, wired to its handlers.
	public static GameObject Button(string name, GameObject parent, float x, float y, Action onClick, Action onDown = null, Action onUp = null, int buttonNumber = 0)
	{
		var go = Rect(name, parent, x, y, 160, 60);
		go.AddComponent<RawImage>().texture = Tex(name);
		go.AddComponent<AkButtonResponder>().buttonNumber = buttonNumber;
		Host.Wire(go, onClick, onDown, onUp);
		return go;
	}

	// A touch button drawn with an Image (the kind ScrollLevel, Effects and SoundSetting hold): Image + AkButtonResponder, wired.
	public static GameObject ImageButton(string name, GameObject parent, float x, float y, Action onClick, float w = 160, float h = 60, int buttonNumber = 0)
	{
		var go = Rect(name, parent, x, y, w, h);
		go.AddComponent<Image>().sprite = Spr(name);
		go.AddComponent<AkButtonResponder>().buttonNumber = buttonNumber;
		Host.Wire(go, onClick);
		return go;
	}

	// A plain picture (RawImage with a blank texture) centred at (x, y).
	public static RawImage Picture(string name, GameObject parent, float x, float y, float w, float h)
	{
		var r = Rect(name, parent, x, y, w, h).AddComponent<RawImage>();
		r.texture = Tex(name);
		return r;
	}

	// A 0..1 slider starting at value.
	public static Slider Slider(string name, GameObject parent, float x, float y, float value)
	{
		var s = Rect(name, parent, x, y, 300, 40).AddComponent<Slider>();
		s.minValue = 0;
		s.maxValue = 1;
		s.value = value;
		return s;
	}

	public static Texture2D Tex(string name) { var t = new Texture2D(4, 4); t.name = name; return t; }
	public static Sprite Spr(string name) { var s = Sprite.Create(Tex(name), new UnityEngine.Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)); s.name = name; return s; }
	public static AudioClip Clip(string name) { var c = AudioClip.Create(name, 1, 1, 44100, false); return c; }
	public static Material Mat(string name) { var m = new Material((Shader)null); m.name = name; return m; }
}
