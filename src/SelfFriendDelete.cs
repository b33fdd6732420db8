/*
 * Exposes two public GameObject fields, NoChoose and YesChoose, with no methods.
 */
using UnityEngine;
using ZalveFen;

public class SelfFriendDelete : MonoBehaviour 
{
	public GameObject NoChoose;
	public GameObject YesChoose;
}
