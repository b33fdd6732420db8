/*
 * Holds a general's battle seat, ids and name on a scene object.
 */
using UnityEngine;
using PublicClass;

public class SelfGeneralsGodWill : MonoBehaviour
{
    public int BattleSeat;

    public int GeneralID;

    public int PrivateGeneralID;

    public string GeneralName;

}
