/*
 * Shop screen under STATE_SHOP: ShowChest opens it with a ShopTab message, and Reset takes that
 * tab and writes its name to the shop_01_tab label.
 */
using Jalrinor.UI;

/// <summary>
/// The shop screen, opened on one of its tabs.
/// </summary>
public class ShopState : AbsShooterMainCoroutineUIState
{
    public enum ShopTab
    {
        Assaults,
        Snipers,
        Chests,
        Packages
    }

    public ShopTab tab;

    public static void ShowChest(ShopTab tab)
    {
        ShooterUIManager.Instance.Next("STATE_SHOP", tab);
    }

    public override void Reset(AbsUIState fromState, params object[] messages)
    {
        // Without a ShopTab among the messages, the tab from the last opening stays, starting at
        // Assaults.
        ShooterMessageHelper.OnType(messages).Case<ShopTab>(delegate(ShopTab shopTab)
        {
            tab = shopTab;
        });
        NGUIRes.SetText("shop_01_tab", tab.ToString());
    }

    public override string Key()
    {
        return "STATE_SHOP";
    }

    public override string GoName()
    {
        return "shop_01panel";
    }
}
