/*
 * Drives a radial fill shader: Start sets a clockwise sweep, and UpdateProgress maps currentValue,
 * a 0 to 1 fraction, to the clipping angle.
 */
using UnityEngine;

public class circularProgress : MonoBehaviour {

	private float startAngleRad;
	public float currentValue;
	private float maxAngle;

	// Use this for initialization
	void Start () {
		startAngleRad = 0.0f * Mathf.Deg2Rad;

		maxAngle = 360.0f * Mathf.Deg2Rad - startAngleRad * 2.0f;

		currentValue = 0f;
		renderer.material.SetFloat("_Clockwise", 1.0f);
		renderer.material.SetFloat("_OffsetAngle", 180.0f * Mathf.Deg2Rad - startAngleRad);
		renderer.material.SetFloat("_AnchorX",  0.5f);
		renderer.material.SetFloat("_AnchorY",  0.38f);
		renderer.material.SetFloat("_ClippingAngle", startAngleRad * 2.0f + currentValue * maxAngle);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void UpdateProgress() {
		// With startAngleRad at 0, the angle is currentValue times 2 pi, so 0.25 gives about 1.57
		// radians.
		renderer.material.SetFloat("_ClippingAngle", startAngleRad * 2.0f + currentValue * maxAngle);
	}
}
