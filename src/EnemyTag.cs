/*
 * Keeps an enemy's floating info panel. The constructor finds the panel's anchor and first two
 * labels, then hides the panel, and Enabled shows or hides it. While the tag is enabled, Update
 * writes the character's name and current over maximum health, and moves the anchor to the enemy's
 * screen point. OnDestroy destroys the panel along with the tag.
 */
using Jalrinor.Excel;
using UnityEngine;

/// <summary>
/// An enemy's info panel (name and health) that follows the enemy on screen while shown.
/// </summary>
public class EnemyTag : AbsUITag
{
    public bool isScannable;

    AbsCombatantController owner;
    Camera camera;
    Transform tagTrans;
    GameObject panel;
    Jalrinor.Excel.CharacterInfo characterInfo;
    UIAnchor anchor;
    UILabel nameLabel;
    UILabel hpLabel;

    public EnemyTag(AbsCombatantController owner, Camera camera, Transform tagTrans, GameObject panel, Jalrinor.Excel.CharacterInfo characterInfo, AIInfo aiInfo, bool isScannable, bool isSniperMission)
    {
        this.owner = owner;
        this.camera = camera;
        this.tagTrans = tagTrans;
        this.panel = panel;
        this.characterInfo = characterInfo;
        this.isScannable = isScannable;

        if (panel != null)
        {
            // The labels are taken while the panel is still active, then it is hidden.
            anchor = panel.GetComponent<UIAnchor>();
            // Labels are taken in order: the first becomes the name and the second the health; a
            // panel with fewer labels leaves the missing ones null.
            UILabel[] labels = panel.GetComponentsInChildren<UILabel>();
            if (labels.Length > 0)
            {
                nameLabel = labels[0];
            }
            if (labels.Length > 1)
            {
                hpLabel = labels[1];
            }
            panel.SetActiveRecursively(false);
        }
    }

    public override bool Enabled
    {
        get { return base.Enabled; }
        set
        {
            // An unchanged value returns early, so the panel is not switched again on every set.
            if (value == base.Enabled)
            {
                return;
            }
            base.Enabled = value;
            if (panel != null)
            {
                panel.SetActiveRecursively(value);
            }
        }
    }

    public override void Update()
    {
        if (!Enabled || panel == null)
        {
            return;
        }
        if (characterInfo != null)
        {
            if (nameLabel != null)
            {
                nameLabel.text = characterInfo.name;
            }
            if (hpLabel != null)
            {
                // Maximum health comes from the owner's "HP" value when there is an owner, and
                // otherwise from the character row's hp.
                int hp = owner == null ? characterInfo.hp : owner.Get<int>("HP");
                hpLabel.text = characterInfo.currentHp + "/" + hp;
            }
        }
        if (anchor != null && camera != null && tagTrans != null)
        {
            Vector3 screen = camera.WorldToScreenPoint(tagTrans.position);
            // The screen point becomes fractions of the screen size; for example, x 480 on a
            // screen 960 wide gives 0.5.
            anchor.relativeOffset = new Vector2(screen.x / Screen.width, screen.y / Screen.height);
        }
    }

    public override void OnDestroy()
    {
        if (panel != null)
        {
            Object.Destroy(panel);
        }
    }
}
