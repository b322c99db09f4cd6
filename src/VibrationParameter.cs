/*
 * Inspector data only: vibration amplitude, frequency and fade-in, fade-out and duration times.
 */
using UnityEngine;

public class VibrationParameter : MonoBehaviour {
	public Vector2 amplitude = Vector2.zero;
	public float frequency = 1.0f;
	public float fade_in_time;
	public float fade_out_time;
	public float vibration_time;
}
