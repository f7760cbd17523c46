using System.Collections.Generic;
using Jalrinor.Excel;
using Jalrinor.UI;
using UnityEngine;

/// <summary>
/// The missions of a chapter, one slot each; an open mission's slot leads to its ready screen.
/// </summary>
public class MissionInfoAdapter : MonoBehaviour
{
    /// <summary>
    /// A mission slot; a click chooses its mission.
    /// </summary>
    public class Slot : UIEvent
    {
        public MissionInfo mission;
        public UILabel label;

        public override void OnClick()
        {
            if (mission != null && !mission.is_locked)
            {
                ShooterSceneParam.GetSceneParam<PlayingSceneParam>("ShooterPlaying").missionInfo = mission;
                ShooterUIManager.Instance.Next("STATE_READY");
            }
        }
    }

    public List<MissionInfo> Items = new List<MissionInfo>();
    public List<Slot> slots = new List<Slot>();

    /// <summary>
    /// Whether the chapter's data is being downloaded; every chapter is present here.
    /// </summary>
    public bool isDownload;

    public void Reset()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            Slot slot = slots[i];
            slot.mission = i < Items.Count ? Items[i] : null;
            slot.gameObject.SetActiveRecursively(slot.mission != null);
            if (slot.mission != null)
            {
                slot.label.text = slot.mission.name + (slot.mission.is_locked ? " (locked)" : " " + slot.mission.star + "/3");
            }
        }
    }
}
