/*
 * Keeps the materials of every ParticleSystem, MeshRenderer and SkinnedMeshRenderer under this
 * object at the render queue of the widget's draw call, or of the panel's starting queue when
 * there is no draw call, so they draw in order with that UI. Start and Update run the first full
 * setup once the widget has a draw call. Later calls to FixRenderQueue(false) reuse the cached
 * renderer lists and rewrite materials only when the queue value has changed.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Custom/PFixParticle")]
public class PFixParticle : MonoBehaviour
{
	public UIWidget widget; 
	public UIPanel panel; 

	/// <summary>
	/// Set by the first setup from Start or Update so it runs once; while the widget has no draw
	/// call it stays false and Update keeps checking.
	/// </summary>
	private bool mInitFlag; 
	/// <summary>
	/// Kept unchanged when neither a draw call nor a panel is available at setup.
	/// </summary>
	public int renderQueue = 3000;

	private List<ParticleSystem> mListParticleSystem = new List<ParticleSystem>(); 
	private List<MeshRenderer> mListMeshRenderer = new List<MeshRenderer>(); 
	private List<SkinnedMeshRenderer> mListSkinnedMeshRenderer = new List<SkinnedMeshRenderer>(); 

	void Start()
	{
		if (widget != null && widget.drawCall != null && mInitFlag == false)
		{
			mInitFlag = true; 
			FixRenderQueue(true); 
		}
	}

	void Update()
	{
		if (widget != null && widget.drawCall != null && mInitFlag == false)
		{
			mInitFlag = true; 
			FixRenderQueue(true); 
		}
	}

	/// <summary>
	/// 修改renderqueue队列
	/// </summary>
	/// <param name="reset">If set to <c>true</c> reset.</param>
	public void FixRenderQueue(bool reset)
	{
		if (reset)
		{
			if (widget != null && widget.drawCall != null)
			{
				// Hands this component to the draw call through AddFixParticle before copying the
				// draw call's queue.
				widget.drawCall.AddFixParticle(this); 
				renderQueue = widget.drawCall.renderQueue; 
			}
			else if (panel != null)
			{
				renderQueue = panel.startingRenderQueue; 
			}
			
			mListParticleSystem.Clear(); 
			mListMeshRenderer.Clear(); 
			mListSkinnedMeshRenderer.Clear(); 

			// Passing true includes inactive children; reading .material gives each renderer its
			// own material instance, so the queue change does not touch shared materials.
			ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true); 
			if (particles != null && particles.Length > 0)
			{
				int len = particles.Length; 
				for (int i = 0; i < len; i++)
				{
					ParticleSystem p = particles[i]; 
					p.renderer.material.renderQueue = renderQueue; 
					mListParticleSystem.Add(p); 
				}
			}

			MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>(true); 
			if (mrs != null && mrs.Length > 0)
			{
				int len = mrs.Length; 
				for (int i = 0; i < len; i++)
				{
					MeshRenderer p = mrs[i]; 
					p.material.renderQueue = renderQueue; 
					mListMeshRenderer.Add(p); 
				}
			}

			SkinnedMeshRenderer[] smrs = GetComponentsInChildren<SkinnedMeshRenderer>(true); 
			if (smrs != null && smrs.Length > 0)
			{
				int len = smrs.Length; 
				for (int i = 0; i < len; i++)
				{
					SkinnedMeshRenderer p = smrs[i]; 
					p.material.renderQueue = renderQueue; 
					mListSkinnedMeshRenderer.Add(p); 
				}
			}
		}
		else
		{
			// A full rebuild happens if any one of the three lists is empty, so an object lacking
			// one renderer kind is rescanned on every such call.
			if (mListParticleSystem.Count <= 0 || mListMeshRenderer.Count <= 0 || mListSkinnedMeshRenderer.Count <= 0)
			{
				FixRenderQueue(true); 
				return; 
			}
			
			bool redirectFlag = false; 
			
			if (widget != null && widget.drawCall != null)
			{
				if (renderQueue != widget.drawCall.renderQueue)
				{
					renderQueue = widget.drawCall.renderQueue; 
					redirectFlag = true; 
				}
			}
			else if (panel != null)
			{
				if (renderQueue != panel.startingRenderQueue)
				{
					renderQueue = panel.startingRenderQueue; 
					redirectFlag = true; 
				}
			}
			
			if (redirectFlag)
			{
				if (mListParticleSystem != null && mListParticleSystem.Count > 0)
				{
					// Walking backwards lets destroyed entries, which compare equal to null in
					// Unity, be removed without skipping the next item.
					for (int i = mListParticleSystem.Count - 1; i >= 0; i--)
					{
						ParticleSystem p = mListParticleSystem[i]; 
						if (p != null)
						{
							p.renderer.material.renderQueue = renderQueue; 
						}
						else
						{
							mListParticleSystem.RemoveAt(i); 
						}
					}
				}
				
				if (mListMeshRenderer != null && mListMeshRenderer.Count > 0)
				{
					for (int i = mListMeshRenderer.Count - 1; i >= 0; i--)
					{
						MeshRenderer p = mListMeshRenderer[i]; 
						if (p != null)
						{
							p.material.renderQueue = renderQueue; 
						}
						else
						{
							mListMeshRenderer.RemoveAt(i); 
						}
					}
				}
				
				if (mListSkinnedMeshRenderer != null && mListSkinnedMeshRenderer.Count > 0)
				{
					for (int i = mListSkinnedMeshRenderer.Count - 1; i >= 0; i--)
					{
						SkinnedMeshRenderer p = mListSkinnedMeshRenderer[i]; 
						if (p != null)
						{
							p.material.renderQueue = renderQueue; 
						}
						else
						{
							mListSkinnedMeshRenderer.RemoveAt(i); 
						}
					}
				}	
			}
		}	
	}
	
	public void ResetRenderQueue()
	{
		FixRenderQueue(true); 
	}
}
