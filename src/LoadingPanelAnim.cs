/*
 * Fills a slider and a percentage label from 0 to 1 over m_LoadingTime seconds with a DOTween
 * tween, unless AppConst.IsInit is set, in which case that flag is cleared and this run shows no
 * animation.
 */
using UnityEngine;
using DG.Tweening;
using LuaFramework;
using UnityEngine.UI;

public class LoadingPanelAnim : MonoBehaviour
{

	public float m_LoadingTime = 1.0f;
	public Slider m_LoadingSlider;
	public Text m_LoadingPercentText;
	private Tween m_Tween;

	// Use this for initialization
	void Start()
	{
		float sourceNum = 0;
		float targetNum = 1;
		if(AppConst.IsInit)
		{
			AppConst.IsInit = false;
			return;
		}

		m_Tween = DOTween.To(() =>
		{
			return sourceNum;
		}, x =>
		{
			sourceNum = x;
		}, targetNum, m_LoadingTime).OnUpdate((() =>
		{
			// The percent is rounded up, so 0.001 shows 1% and only exactly 0 shows 0%.
			m_LoadingPercentText.text = (Mathf.Ceil(sourceNum * 100)) + "%";
			m_LoadingSlider.value = sourceNum;
		}));
	}
	void OnDestroy()
	{
	}
	// Update is called once per frame
	void Update()
	{

	}
}
