/*
 * Welcome popup that shows a ranked host's id text, name, portrait and gold reward, then plays a
 * reward rise before closing. SetData fills the bindings and replaces the riser's items with a
 * single gold entry; OnEnable resets a two-step click sequence that OnClick moves through.
 */
using M4u;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class PartyHostWelcomeVC : M4uContextMonoBehaviour {
    
    public M4uProperty<string> idc = new M4uProperty<string>();
    
    public M4uProperty<string> name = new M4uProperty<string>();
    
    public M4uProperty<long> goldNumber = new M4uProperty<long>();
    
    public RewardRiser riser;
    
    public BustVC bust;
    
    private float showTime = 0;
    
    /// <summary>
    /// Step 1 waits to start the rise and step 2 waits to close; OnEnable sets it back to 1.
    /// </summary>
    private int step = 1;
    #region property
    public string Idc
    {
        get { return idc.Value; }
        set { idc.Value = value; }
    }
    public string Name
    {
        get { return name.Value; }
        set { name.Value = value; }
    }
    public long GoldNumber
    {
        get { return goldNumber.Value; }
        set { goldNumber.Value = value; }
    }
    #endregion

    #region life cycle
    #endregion

    #region bus event
    #endregion
    

    #region function
    public void SetData(RankHandler.RetBody_Get.RankEntry entry, RankHandler.RetBody_Reward retReward)
    {
        Idc = entry.idcText;
        Name = entry.recordName;
        GoldNumber = retReward.add.gold;
        bust.SetData(entry.iconId, entry.guanzhiLevel, entry.kingIdc);

        riser.items.Clear();
        riser.items.Add(new RiseItemDef(new ThingGroup("gold", retReward.add.gold)));
    }
    #endregion

    void OnEnable()
    {
        step = 1;
        showTime = Time.time;
    }

    public void OnClick()
    {
        // Each click is ignored until at least one second has passed since the popup was enabled
        // or since the last step; the first accepted click starts the rise and the second hides
        // the popup.
        if(1 == step && Time.time - showTime >= 1f)
        {
            riser.Rise();
            step = 2;
            showTime = Time.time;
            return;
        }

        if (2 == step && Time.time - showTime >= 1f)
        {
            gameObject.SetActive(false);
            return;
        }
    }
}
