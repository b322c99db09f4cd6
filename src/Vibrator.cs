/*
 * Shakes the object by setting its local position to a random offset within a per-axis amplitude,
 * once every 1/frequency seconds. StartVibration loads a parameter set, and ResetData derives the
 * period and the fade rates from it. While is_vibrating, each frame's Check advances time and
 * fires at most one shake. The amplitude rises linearly over fade_in_time, holds, falls over
 * fade_out_time, and after vibration_time the object returns to zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class Vibrator : MonoBehaviour {

	public List<VibrationParameter> parameters;
	public bool is_vibrating;
	
	public float frequency = 1f;
	public Vector2 amplitude = Vector2.zero;
	public float fade_in_time;
	public float fade_out_time;
	public float vibration_time;

	private float period = 1f;
	private float time_count;
	private int vibrate_count;
	private float next_moment;

	[Tooltip("当前振幅")]
	[SerializeField]
	Vector2 amplitude_now = Vector2.zero;
	Vector2 acc = Vector2.zero;
	Vector2 dcc = Vector2.zero;

	private void Start() {
		if (frequency == 0f) {
			Debug.LogError("震动参数错误:震动频率不能为零!");
		}
		else {
			ResetData();
		}
	}

	private void Update() {
		if (is_vibrating) {
			Check();
		}
	}

	private void Check() {
		time_count = time_count + Time.deltaTime;

		if (time_count >= next_moment) {
			UpdateAmplitude();
			Vibrate();
			vibrate_count++;
			// With frequency 20 the period is 0.05, so shakes fire at 0.05, 0.10 and 0.15 seconds;
			// a long frame fires only one, and later frames catch up.
			next_moment = period * (vibrate_count + 1);
			
			if (time_count >= vibration_time) {
				StopVibration();
			}
		}
	}

	private void UpdateAmplitude() {
		if (time_count <= fade_in_time) {
			amplitude_now = acc * time_count;
		}
		else if (time_count <= vibration_time - fade_out_time) {
			amplitude_now = amplitude;
		}
		else if (time_count <= vibration_time) {
			float t = time_count - (vibration_time - fade_out_time);
			// With amplitude (4,2), fade times of 0.5 and a vibration_time of 2, time 1.75 gives
			// (4,2) - (8,4) * 0.25 = (2,1).
			amplitude_now = amplitude - dcc * t;
		}
		else if (time_count > vibration_time) {
			amplitude_now = Vector2.zero;
		}
	}

	private void Vibrate() {
		float dx = Random.Range(-amplitude_now.x, amplitude_now.x);
		float dy = Random.Range(-amplitude_now.y, amplitude_now.y);
		transform.localPosition = new Vector2(dx, dy);
	}

	public void ResetData() {
		period = 1f / frequency;
		time_count = 0f;
		vibrate_count = 0;
		next_moment = period * (vibrate_count + 1);

		amplitude_now = Vector2.zero;
		transform.localPosition = Vector3.zero;

		//计算渐入渐出的加速度与减速度
		acc = amplitude / fade_in_time;
		dcc = amplitude / fade_out_time;
	}

	public void StartVibration(int level) {
		//加载震动参数
		LoadParameter(level);

		//重置震动参数
		ResetData();

		is_vibrating = true;
	}

	private void LoadParameter(int level) {
		if (parameters.Count >= level) {
			// Levels are 1-based, so level 1 reads parameters[0].
			VibrationParameter vp = parameters[level - 1];
			frequency = vp.frequency;
			amplitude = vp.amplitude;
			fade_in_time = vp.fade_in_time;
			fade_out_time = vp.fade_out_time;
			vibration_time = vp.vibration_time;
		}
		else {
			UnityEngine.Debug.LogError("参数不存在! " + level);
		}
	}

	private void StopVibration() {
		//停止震动
		is_vibrating = false;

		//重置震动参数
		ResetData();
	}
}
