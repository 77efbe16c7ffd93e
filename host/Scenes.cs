// The game's scenes, built in code as the engine's scene files held them: each scene file of this folder is one part of
// this class. Here: the registry of the names the code loads, and the small helpers the builders share.
using System;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("_Main", BuildMain);
		Engine.RegisterScene("GARVARO", BuildGarvaro);
		Engine.RegisterScene("_Game", BuildGame);
		Engine.RegisterScene("_TutorialGame", BuildTutorial);
		Engine.RegisterScene("Test", BuildTest);
	}

	static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		if (tag != null) g.tag = tag;
		g.SetActive(active);
		return g;
	}
	static GameObject Obj(string name, GameObject parent, string tag = null, bool active = true) { return Obj(name, parent == null ? null : parent.transform, tag, active); }

	static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
	{
		return Obj(name, parent, null, active).AddComponent<T>();
	}

	// A tappable item: a box collider and a tk2dUIItem, with an optional method sent to a target by name.
	static tk2dUIItem Button(string name, GameObject parent, GameObject target = null, string method = null, bool active = true)
	{
		GameObject g = Obj(name, parent, null, active);
		g.AddComponent<BoxCollider>();
		tk2dUIItem item = g.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		return item;
	}

	static tk2dTextMesh Text(string name, GameObject parent, string text = "", bool active = true)
	{
		tk2dTextMesh t = Add<tk2dTextMesh>(name, parent, active);
		t.text = text;
		return t;
	}

	static tk2dSprite Sprite(string name, GameObject parent, bool active = true) { return Add<tk2dSprite>(name, parent, active); }

	static GameObject At(GameObject g, float x, float y, float z = 0) { g.transform.localPosition = new Vector3(x, y, z); return g; }

	static GameObject Panel(string name, GameObject parent = null, bool active = true)
	{
		GameObject p = Obj(name, parent, null, active);
		Device.Panels.Add(p);
		return p;
	}

	// An inspector field, private ([SerializeField]) ones too, set by name.
	static void Set(object target, string field, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			System.Reflection.FieldInfo f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new ArgumentException("no field " + field + " on " + target.GetType().Name);
	}

	// The music object and the twelve effect channels that BGM_FT and SoundManager look up by name.
	static GameObject Audio(GameObject parent = null)
	{
		GameObject bgm = Obj("BGM", parent, "BGM");
		bgm.AddComponent<AudioSource>().loop = true;
		bgm.AddComponent<BGM_FT>();
		for (int i = 1; i <= 12; i++) Obj("SoundSource" + i, parent).AddComponent<AudioSource>();
		return bgm;
	}
}
