using UnityEngine;

/// <summary>
/// Progress bar that shows a fraction by scaling its bar sprite along x; the sprite's own scale
/// is the full bar.
/// </summary>
public class HealthBar : MonoBehaviour {

	public tk2dSprite bar;
	private float fullWidth = -1f;

	public void SetBar(float fraction) {
		if (fullWidth < 0f) {
			fullWidth = bar.scale.x;
		}
		Vector3 s = bar.scale;
		s.x = fullWidth * Mathf.Clamp01(fraction);
		bar.scale = s;
	}
}
