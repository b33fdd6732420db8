using UnityEngine;

/// <summary>
/// 动态模糊（相机特效）
/// Blends each frame the camera renders over the frames before it, so moving things leave a
/// trail. blurAmount is the share of the earlier frames kept (0 none, 0.92 at most). The shader
/// draws its _MainTex over the target with alpha _AccumOrig. Turning the component off drops the
/// trail, and it starts clean when turned on again.
/// </summary>
[AddComponentMenu("Custom/MotionBlur")]
[RequireComponent(typeof(Camera))]
public class MotionBlur : MonoBehaviour
{
	public float blurAmount = 0.8f;
	public Shader shader;

	private Material mMaterial;
	private RenderTexture mAccumTexture;

	void OnDisable()
	{
		if (mAccumTexture != null)
		{
			DestroyImmediate(mAccumTexture);
			mAccumTexture = null;
		}
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (shader == null)
		{
			Graphics.Blit(source, destination);
			return;
		}
		if (mMaterial == null)
		{
			mMaterial = new Material(shader);
		}
		if (mAccumTexture == null || mAccumTexture.width != source.width || mAccumTexture.height != source.height)
		{
			if (mAccumTexture != null)
			{
				DestroyImmediate(mAccumTexture);
			}
			mAccumTexture = new RenderTexture(source.width, source.height, 0);
			Graphics.Blit(source, mAccumTexture);
		}
		mMaterial.SetFloat("_AccumOrig", 1.0f - Mathf.Clamp(blurAmount, 0.0f, 0.92f));
		Graphics.Blit(source, mAccumTexture, mMaterial);
		Graphics.Blit(mAccumTexture, destination);
	}
}
