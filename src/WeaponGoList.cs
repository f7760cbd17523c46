/*
 * Keeps one scene object per weapon row, indexed like ShooterData's weapon list; Reset picks the
 * shown weapon and clears the part view, and UpdateInfo places the shown object at the offsets and
 * writes its stats to the label.
 */
using System.Collections.Generic;
using Jalrinor.Excel;
using UnityEngine;

/// <summary>
/// The weapon showroom: one object per weapon of the table, the shown one with its stats, and
/// the part being looked at (moved by positionOffset and eulerOffset).
/// </summary>
public class WeaponGoList : MonoBehaviour
{
    public List<GameObject> gameObjects = new List<GameObject>();
    public Camera goCamera;
    public UILabel info;
    public int currentIndex;
    public string currentPart = string.Empty;
    public Vector3 positionOffset;
    public Vector3 eulerOffset;

    public WeaponInfo GetCurrent()
    {
        return ShooterData.Instance.SelectAll<WeaponInfo>()[currentIndex];
    }

    public void Reset(WeaponInfo weapon)
    {
        // A weapon not found in the table (IndexOf gives -1) falls back to the first one.
        currentIndex = Mathf.Max(0, ShooterData.Instance.SelectAll<WeaponInfo>().IndexOf(weapon));
        for (int i = 0; i < gameObjects.Count; i++)
        {
            // Only the object at currentIndex stays active, children included.
            gameObjects[i].SetActiveRecursively(i == currentIndex);
        }
        currentPart = string.Empty;
        positionOffset = Vector3.zero;
        eulerOffset = Vector3.zero;
        UpdateInfo();
    }

    public void UpdateInfo()
    {
        WeaponInfo weapon = GetCurrent();
        Transform shown = gameObjects[currentIndex].transform;
        shown.localPosition = positionOffset;
        shown.localEulerAngles = eulerOffset;
        // Reload and accuracy show up to two decimals, damage and critical one; the bracketed part
        // appears only while currentPart is set.
        info.text = string.Format("{0}{1} DMG {2:0.#} Lv{3} CRI {4:0.#} Lv{5} RLD {6:0.##} Lv{7} ACC {8:0.##} Lv{9}{10}",
            weapon.name, weapon.isOwned ? string.Empty : " (not owned)", weapon.dmg, weapon.att_level, weapon.cri, weapon.cri_level,
            weapon.rld, weapon.rld_level, weapon.acc, weapon.acc_level, string.IsNullOrEmpty(currentPart) ? string.Empty : " [" + currentPart + "]");
    }
}
