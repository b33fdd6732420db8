/*
 * Cycles a UITexture through ListTexs at a fixed interval and a UILabel through ListTexts in step
 * with it, deriving the frame from global game time so no timer is kept.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 书的特效
/// </summary>
public class PEffectBook : MonoBehaviour
{
    public List<Texture> ListTexs = new List<Texture>();  // 纹理队列
    public List<string> ListTexts = new List<string>();  // 文字队列

    public UITexture mTex; // 显示的纹理

    public UILabel mLabel;  //文字显示

    public float DeltaTime = 0.1f; // 播放的时间间隔

    void Awake()
    {
        if (mTex == null)
        {
            mTex = GetComponent<UITexture>(); 
        }
    }

    void Update()
    {
        // 刷新纹理
        if (mTex != null && ListTexs.Count > 0)
        {
            // E.g. Time.time 2.35 with DeltaTime 0.1 gives 23; with 5 textures that shows index 3,
            // and with 2 texts label index 1.
            int index = (int)(Time.time / DeltaTime);
            index = index % ListTexs.Count; 
            mTex.mainTexture = ListTexs[index]; 

            // 刷新文字
            if (mLabel != null && ListTexts.Count > 0)
            {
                int textIndex = index % ListTexts.Count; 
                string name = ListTexts[textIndex];
                mLabel.text = name; 
            }
        }
    }
}
