using Jalrinor.Excel;
using UnityEngine;

public class EnemyTag : AbsUITag
{
    public bool isScannable;

    public EnemyTag(AbsCombatantController owner, Camera camera, Transform tagTrans, GameObject panel, Jalrinor.Excel.CharacterInfo characterInfo, AIInfo aiInfo, bool isScannable, bool isSniperMission)
    {
        this.isScannable = isScannable;
    }
}
