/*
 * Animation-event targets that hide m_Parent, or stop or replay every particle system collected
 * under this object in Awake.
 */
using UnityEngine;

public class AnimatorEvent : MonoBehaviour 
{
	public GameObject m_Parent;
	private ParticleSystem[] m_Particles;
	void Awake()
	{
		// Collected once, so particle systems added later are not affected, and by default
		// inactive ones are skipped.
		m_Particles = GetComponentsInChildren<ParticleSystem>();
	}

	/// <summary>
	/// Animator调用
	/// </summary>
	public void OnPlayOver()
	{
		m_Parent.SetActive (false);
	}

	public void StopParticle()
	{
		for(int i = 0;i < m_Particles.Length;++i)
		{
			m_Particles[i].Stop();
		}
	}
	public void PlayParticle()
	{
		for(int i = 0;i < m_Particles.Length;++i)
		{
			m_Particles[i].Play();
		}
	}
}
