/*
 * Animates a RectTransform's width or height toward a target over a duration. The Smooth methods
 * record the current size and switch the state; Update then steps the matching lerp each frame
 * until the size is within tolerance, returning to NONE.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class TransformController : MonoBehaviour {

	public enum TRANSFORM_STATE{
		NONE,
		WIDTH,
		HEIGHT,
		SIZE,
	}

	public TRANSFORM_STATE state = TRANSFORM_STATE.NONE;

	private RectTransform rect;
	// Use this for initialization
	void Start () {
		// rect is assigned only here, so the Set and Smooth methods need Start to have run.
		rect = GetComponent<RectTransform>();
	}

	private float duration = 0.0f;
	private float t = 0.0f;
	private float startWidth = 0.0f;
	private float startHeight = 0.0f;
	private Vector2 startSize = Vector2.zero;
	private float targetWidth = 0.0f;
	private float targetHeight = 0.0f;
	private Vector2 targetSize = Vector2.zero;
	private float tolerance = 0.001f;
	// Update is called once per frame
	void Update () {
		switch (state)
		{
		case TRANSFORM_STATE.HEIGHT:
			DoHeight();
			break;
		case TRANSFORM_STATE.WIDTH:
			DoWidth();
			break;
		case TRANSFORM_STATE.SIZE:
			break;
		default:
			break;
		}
	}

	private void ChangeState(TRANSFORM_STATE newState){
		state = newState;
	}

	public void SetHeight(float height){
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
	}

	public void SetWidth(float width){
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
	}

	public void SmoothHeightTo(float height, float duration){
		this.duration = duration;
		startHeight = rect.rect.size.y;
		targetHeight = height;
		t = 0.0f;
		ChangeState(TRANSFORM_STATE.HEIGHT);
	}
	
	public void SmoothWidthTo(float width, float duration){
		this.duration = duration;
		startWidth = rect.rect.size.x;
		targetWidth = width;
		t = 0.0f;
		ChangeState(TRANSFORM_STATE.WIDTH);
	}

	private void DoHeight(){
		// Uses t from before this frame's increment, so the first frame sets the start size. Lerp
		// clamps t to 1: a 0.5 s duration at 60 fps reaches the target on about the 31st frame,
		// and a zero duration makes t infinite, landing it on the second.
		float height = Mathf.Lerp(startHeight, targetHeight, t);
		t += Time.deltaTime / duration;
		
		SetHeight(height);
		if(Mathf.Abs(targetHeight - rect.rect.size.y) <= tolerance){
			ChangeState(TRANSFORM_STATE.NONE);
		}
	}

	private void DoWidth(){
		float width = Mathf.Lerp(startWidth, targetWidth, t);
		t += Time.deltaTime / duration;
		SetWidth(width);
		if(Mathf.Abs(targetWidth - rect.rect.size.x) <= tolerance){
			ChangeState(TRANSFORM_STATE.NONE);
		}
	}


}
