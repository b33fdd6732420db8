using UnityEngine;

/// <summary>
/// 修正时间流逝的特效（主要是ＵＩ必须使用到这个，因为粒子特效使用的时间是游戏的时间而不是现实世界的时间）
/// </summary>
public class PParticleFixTime : MonoBehaviour 
{
	/// <summary>
	/// Drives the particle system from real time so UI effects keep playing when Time.timeScale is
	/// slowed or zero.
	/// </summary>
	double lastTime = 0;
	private ParticleSystem particle; // 获得粒子系统

	void Awake()
	{
		particle = GetComponent<ParticleSystem>(); 
	}

	// Use this for initialization
	void Start () 
	{
		lastTime = Time.realtimeSinceStartup; // 现实时间
	}

	// Update is called once per frame
	void Update () 
	{
		float dt = Time.realtimeSinceStartup - (float)lastTime;
		// Advances by the real elapsed time without restarting; the first frame covers the time
		// since Start.
		particle.Simulate(dt, true, false);
		lastTime = Time.realtimeSinceStartup; 
	}
}
