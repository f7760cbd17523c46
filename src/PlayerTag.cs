/*
 * Update runs each frame while Enabled. It looks up its four widgets by name in GameObjectPool
 * only while they are still missing, then refreshes them from the owner, its CharacterInfo and
 * GameContext key-value prefs. A widget that is not found is skipped and looked up again next
 * frame.
 */
using Jalrinor.Cs;
using Jalrinor.Excel;

/// <summary>
/// The player's HUD: health, ammunition, time left and the low-health warning.
/// </summary>
public class PlayerTag : AbsUITag
{
    /// <summary>
    /// The share of full health below which the warning sprite is shown.
    /// </summary>
    public const float LOW_HP = 0.3f;

    public ComboTag combo = new ComboTag();

    AbsCombatantController owner;
    CharacterInfo characterInfo;

    UILabel hpLabel;
    UILabel cartLabel;
    UILabel timeLabel;
    UISprite bloodLow;

    public PlayerTag(AbsCombatantController owner, Jalrinor.Excel.CharacterInfo characterInfo)
    {
        this.owner = owner;
        this.characterInfo = characterInfo;
    }

    public override void Update()
    {
        if (!Enabled)
        {
            return;
        }
        if (hpLabel == null)
        {
            hpLabel = GameObjectPool.Instance.FindComponent<UILabel>("war_01_hp");
        }
        if (cartLabel == null)
        {
            cartLabel = GameObjectPool.Instance.FindComponent<UILabel>("war_01_cart");
        }
        if (timeLabel == null)
        {
            timeLabel = GameObjectPool.Instance.FindComponent<UILabel>("war_01_time01");
        }
        if (bloodLow == null)
        {
            bloodLow = GameObjectPool.Instance.FindComponent<UISprite>("blood_low");
        }

        // Current health comes from characterInfo, but full health prefers the owner's live HP
        // value, then characterInfo.hp, then 0.
        int currentHp = characterInfo == null ? 0 : characterInfo.currentHp;
        int hp = owner == null ? (characterInfo == null ? 0 : characterInfo.hp) : owner.Get<int>("HP");
        if (hpLabel != null)
        {
            hpLabel.text = currentHp + "/" + hp;
        }

        GameContext context = Singleton<GameContext>.Instance;
        if (cartLabel != null)
        {
            cartLabel.text = context.GetKvPref<int>("og_cart_current") + "/" + context.GetKvPref<int>("og_cart");
        }
        if (timeLabel != null)
        {
            timeLabel.text = context.GetKvPref<string>("og_time_left_str");
        }
        if (bloodLow != null)
        {
            // Example: hp 200 gives a threshold of 60, so 59 shows the warning and 60 hides it.
            bloodLow.enabled = currentHp < hp * LOW_HP;
        }
    }
}
