/*
 * A payment dialog for a marriage match that lets the player pay in gold or with one item. SetData
 * sets the item and the gold price and stores a callback. Each button checks that the player can
 * afford that choice, asks for confirmation, then hides the dialog and calls back with true for
 * gold or false for the item. When the player cannot afford it, the gold path offers a jump to the
 * purchase screen and the item path shows a message.
 */
using M4u;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class ChooseMatchItemVC : M4uContextMonoBehaviour
{
    public delegate void Del(bool useGold);

    public ItemVM Item { get; set; }
    public PlayerVM Player { get; set; }
    public M4uProperty<int> goldPrice = new M4uProperty<int>();
    public int GoldPrice
    {
        get
        {
            return goldPrice.Value;
        }
        set
        {
            goldPrice.Value = value;
        }
    }

    private Del del;

    private bool inited = false;
    private void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Item = new ItemVM();
            Player = new PlayerVM();
        }
    }

    /// <summary>
    /// Inside this method the goldPrice parameter hides the field of the same name, so the
    /// assignment below goes through GoldPrice with the value passed in.
    /// </summary>
    public void SetData(string itemId, int goldPrice, Del _del)
    {
        TryInit();
        Item.SetData(itemId);
        GoldPrice = goldPrice;
        del = _del;
    }

    public void OnClick_Gold()
    {
        // Gold is compared with the price, so a balance exactly equal to the price is enough.
        if (Player.Gold >= GoldPrice)
        {
            UseItemSingleVC.Show(ResourceType.gold, GoldPrice, "联姻", delegate(bool yes, int useNumber)
            {
                if (yes)
                {
                    gameObject.SetActive(false);
                    if (del != null)
                    {
                        del(true);
                    }
                }
            });
        }
        else
        {
            string goldName = CommonFunctions.GetResName(ResourceType.gold);
            ConfirmWindowVC.Show(string.Format("{0}不足，是否前往充值", goldName), delegate(bool yes)
            {
                if (yes)
                {
                    // Accepting switches the game state to IAP; this dialog is left as it was.
                    GameStateManager.Inst.ToState(GameStateEnum.IAP);
                }
            }, ConfirmWindowVC.Style.Yes);
        }
    }

    public void OnClick_Props()
    {
        // A single item in the inventory is enough; UseItemSingleVC receives the item id and
        // handles the confirmation.
        if (Item.InventoryNumber >= 1)
        {
            UseItemSingleVC.Show(Item.itemId, "联姻", delegate(bool yes, int useNumber)
            {
                if (yes)
                {
                    gameObject.SetActive(false);
                    if (del != null)
                    {
                        del(false);
                    }
                }
            });
        }
        else
        {
            MessageVC.Show(string.Format("缺少道具 {0}", Item.Name));
        }
    }
}
