using System;
using UnityEngine;

/// <summary>
/// A soldier's clips for one way of holding a weapon, and the hands it is held in.
/// </summary>
[Serializable]
public class AnimInfo
{
    public Transform handTrans;
    public Transform throwHandTrans;
    public string reloadAnim = "reload";
    public string hideChangeAnim = "crouch_change";
    public string hideAnim = "crouch_idle";
    public string showChangeAnim = "stand_change";
    public string shootAnim = "stand_shoot";
    public string showAnim = "crouch2stand";
    public string recoilAnim = "stand_fire";
    public string throwAnim = "throw";
    public string rpgAnim = "rpg";
}
