// Stand-in for 2D Toolkit's sprite animation (tk2dSpriteAnimator, tk2dSpriteAnimationClip) and its Spine
// skeleton (tk2dSpineSkeleton): clips run on the simulated clock for frames / fps seconds; a skeleton
// only keeps the animation it plays.
using UnityEngine;

public class tk2dSpriteAnimationFrame {
}

public class tk2dSpriteAnimationClip {
	public string name = "";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30;
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public tk2dSpriteAnimationClip DefaultClip;
	public bool playAutomatically;
	public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	tk2dSpriteAnimationClip clip;
	float endTime;

	void OnEnable() {
		if (playAutomatically)
			Play();
	}

	public void Play() {
		clip = DefaultClip;
		if (clip != null)
			endTime = Time.time + clip.frames.Length / clip.fps;
	}

	void Update() {
		if (clip == null || Time.time < endTime)
			return;
		tk2dSpriteAnimationClip done = clip;
		clip = null;
		if (AnimationCompleted != null)
			AnimationCompleted(this, done);
	}
}

public class tk2dSpineSkeleton : MonoBehaviour {
	public string animationName = "";
}
