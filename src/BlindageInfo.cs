using System;
using UnityEngine;

/// <summary>
/// How the player looks out from a cover: the view's turn from the cover's facing.
/// </summary>
[Serializable]
public class BlindageInfo
{
    public Vector3 eulerAngles;
}
