/*
 * Hides m_Parent when an animation ends; the superwin path waits 0.05 seconds, then hides m_Parent
 * and this object's parent.
 */
using UnityEngine;

public class AnimatorAutoDestroy : MonoBehaviour {

	public GameObject m_Parent;

	/// <summary>
	/// Animator调用
	/// </summary>
	public void OnPlayOver()
	{
		m_Parent.SetActive(false);
	}
	public void OnSuperwinPlayOver()
	{
		Invoke("SuperwinPlayOver", 0.05f);
	}
	void SuperwinPlayOver()
	{
		m_Parent.SetActive(false);
		transform.parent.gameObject.SetActive(false);
	}
}
