// Stand-in for 2D Toolkit (tk2d): the sprite animator. With no art every clip is a blank placeholder of 6 frames at 12 fps (0.5 s), made on first use.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationClip {
	public enum WrapMode { Loop, Once }
	public string name;
	public WrapMode wrapMode = WrapMode.Once;
}

public class tk2dSpriteAnimator : MonoBehaviour {
	const int Frames = 6;
	const float Fps = 12f;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;	// the callers only clear it; no clip has frame events
	public float ClipFps = Fps;
	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public bool Playing { get; private set; }
	public bool Paused { get; private set; }
	Dictionary<string, tk2dSpriteAnimationClip> clips = new Dictionary<string, tk2dSpriteAnimationClip>();
	float time;

	public tk2dSpriteAnimationClip GetClipByName(string name) {
		tk2dSpriteAnimationClip clip;
		if (!clips.TryGetValue(name, out clip)) {
			clip = new tk2dSpriteAnimationClip();
			clip.name = name;
			clips[name] = clip;
		}
		return clip;
	}

	// Plays the current clip again (or a default one); a clip already playing goes on.
	public void Play() {
		Play(CurrentClip != null ? CurrentClip.name : "Default");
	}

	public void Play(string name) {
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		if (clip == CurrentClip && Playing)
			return;
		CurrentClip = clip;
		ClipFps = Fps;
		time = 0;
		Playing = true;
	}

	public void Pause() { Paused = true; }
	public void Resume() { Paused = false; }
	public void Stop() { Playing = false; }

	public void StopAndResetFrame() {
		Stop();
		time = 0;
	}

	public void SetFrame(int frame) {
		time = frame / ClipFps;
	}

	// Advances with the scaled frame time; a Once clip ends after its frames, a Loop clip never does.
	void Update() {
		if (!Playing || Paused)
			return;
		time += Time.deltaTime;
		if (CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && time >= Frames / ClipFps) {
			Playing = false;
			if (AnimationCompleted != null)
				AnimationCompleted(this, CurrentClip);
		}
	}
}
