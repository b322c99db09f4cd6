/*
 * Scrolls four offset channels by speed per second into the material's _Offset vector each frame;
 * % 1 keeps each between -1 and 1, and Renderer.material gives this renderer its own copy.
 */
using UnityEngine;

public class UVAnimation : MonoBehaviour {

	public Vector4 speed;
	private Vector4 offset;
	private Renderer mRenderer;


	// Use this for initialization
	void Start () {
		mRenderer = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		float deltaTime = Time.deltaTime;
		offset.x = (offset.x + deltaTime * speed.x) % 1;
		offset.y = (offset.y + deltaTime * speed.y) % 1;
		offset.z = (offset.z + deltaTime * speed.z) % 1;
		offset.w = (offset.w + deltaTime * speed.w) % 1;
		mRenderer.material.SetVector("_Offset", offset);
	}
}
