using Jalrinor.Excel;
using Jalrinor.Shooter.Skills;
using UnityEngine;

/// <summary>
/// A skill of a fighter, made from its row of the skill table: Start uses it, Stop breaks it off
/// and OnDestroy cleans up when the fighter goes.
/// </summary>
public abstract class AbsSkill
{
    public const string TYPE_HEAL = "heal";
    public const string TYPE_GRENADE = "grenade";
    public const string TYPE_RPG = "rpg";
    public const string TYPE_BOMBER = "bomber";

    public SkillInfo skillInfo;
    public ISkillUser user;

    /// <summary>
    /// The marker that shows where the skill will land, made when first shown.
    /// </summary>
    public GameObject projector;

    /// <summary>
    /// The fighter that owns the skill, or null.
    /// </summary>
    public AbsCombatantController Owner
    {
        get { return user as AbsCombatantController; }
    }

    public virtual void Start()
    {
    }

    public virtual void Stop()
    {
    }

    public virtual void OnDestroy()
    {
    }

    /// <summary>
    /// The skill of a row's type, or null for an unknown type.
    /// </summary>
    public static AbsSkill CreateSkill(SkillInfo info)
    {
        if (info == null)
        {
            return null;
        }

        AbsSkill skill = null;
        switch (info.type)
        {
            case TYPE_HEAL:
                skill = new HealSkill();
                break;
            case TYPE_GRENADE:
                skill = new GrenadeSkill();
                break;
            case TYPE_RPG:
                skill = new RpgSkill();
                break;
            case TYPE_BOMBER:
                skill = new BomberSkill();
                break;
        }

        if (skill != null)
        {
            skill.skillInfo = info;
        }
        return skill;
    }

    /// <summary>
    /// The skill of the row with that id, or null.
    /// </summary>
    public static AbsSkill CreateSkill(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return null;
        }
        return CreateSkill(ShooterData.Instance.GetDataItem<SkillInfo>(id));
    }

    /// <summary>
    /// Shows the skill's icon on the named sprite, if there is one.
    /// </summary>
    public static void SetSkillIcon(SkillInfo info, string iconName)
    {
        if (info == null || string.IsNullOrEmpty(iconName))
        {
            return;
        }

        UISprite sprite = GameObjectPool.Instance.FindComponent<UISprite>(iconName);
        if (sprite != null)
        {
            sprite.spriteName = info.icon;
        }
    }

    /// <summary>
    /// A marker object that starts hidden.
    /// </summary>
    protected static GameObject CreateMarker(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActiveRecursively(false);
        return go;
    }

    /// <summary>
    /// Shows or hides the landing marker; hiding a marker never made does nothing.
    /// </summary>
    protected void ShowProjector(string name, bool show)
    {
        if (projector == null)
        {
            if (!show)
            {
                return;
            }
            projector = CreateMarker(name);
        }
        projector.SetActiveRecursively(show);
    }

    /// <summary>
    /// Puts the landing marker on a point.
    /// </summary>
    protected void MoveProjector(string name, Vector3 point)
    {
        if (projector == null)
        {
            projector = CreateMarker(name);
        }
        projector.transform.position = point;
    }

    protected void DestroyProjector()
    {
        if (projector != null)
        {
            Object.Destroy(projector);
        }
        projector = null;
    }

    /// <summary>
    /// Sets off a blast item through the game manager and removes it afterwards.
    /// </summary>
    protected static void Explode(AbsSkillItem item)
    {
        try
        {
            GrenadeItem grenade = item as GrenadeItem;
            if (grenade != null)
            {
                GameManager.Instance.GrenadeExplode(grenade);
            }
            else
            {
                GameManager.Instance.RpgExplode((RpgItem)item);
            }
        }
        finally
        {
            Object.Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// A blast item of this skill at a point, for the owner's camp.
    /// </summary>
    protected T CreateItem<T>(string name, Vector3 position) where T : AbsSkillItem, new()
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        T item = go.AddComponent<T>();
        if (Owner != null)
        {
            item.camp = Owner.camp;
        }
        item.damage = skillInfo.value;
        item.radius = skillInfo.radius;
        item.skill = this;
        return item;
    }
}
