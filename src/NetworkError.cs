/*
 * Lazily creates a singleton MonoBehaviour on a new GameObject named NetworkError; NewWork starts
 * the Loading coroutine on that object with the given type.
 */
using System;
using System.Collections;
using UnityEngine;
public class NetworkError:MonoBehaviour
{
	static NetworkError mInstance;
	private enum NETWORKCONTENTTYPE
	{
		MAILFRIEND = 0,
		MAILSYSTEM = 1,
		MAILMESSAGE = 2,
		MAILMEPHY = 3,
		MysteryShop = 4,
	}
	public static NetworkError GetInstance()
	{
		if(mInstance == null)
		{
			mInstance = new GameObject("NetworkError").AddComponent<NetworkError>();
		}
		return mInstance;
	}
	public void NewWork(GTScene scene ,Type SceneType)
	{		
		StartCoroutine(Loading(SceneType));
	}
	IEnumerator Loading(Type SceneType)
	{
		yield return 5;
	}
}
