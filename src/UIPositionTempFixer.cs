/*
 * Remembers a RectTransform's anchored position on Awake, lets ApplyOffset move it relative to
 * that original (offsets do not add up), and restores the original on each re-enable once an
 * offset was applied.
 */
using UnityEngine;

public class UIPositionTempFixer : MonoBehaviour {

	private Vector2 originalPosition;
	private bool hasPositionChanged;
	private RectTransform rectTransform;

	private void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		originalPosition = rectTransform.anchoredPosition;
	}

	private void OnEnable()
	{
		if(hasPositionChanged)
			rectTransform.anchoredPosition = originalPosition;
	}

	public void ApplyOffset(Vector2 offset)
	{
		rectTransform.anchoredPosition = originalPosition + offset;
		hasPositionChanged = true;
	}
}
