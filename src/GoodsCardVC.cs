/*
 * Binds one IAP goods entry to a shop card. SetData stores the goods id, copies name, price and
 * icon from the IAP config, and marks the card as first-pay when the player's charge record holds
 * no purchase of that id. OnClick buys by the stored id through IAPManager. IAPVC calls SetData
 * for each card it builds.
 */
using UnityEngine;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GoodsCardVC : M4u.M4uContextMonoBehaviour
{
    string goodsId;
    class_Config_IAPTable_hx.Entry goodsCfg;

    /// <summary>
    /// 商品描述
    /// </summary>
    /// <remarks>
    /// 商品名
    /// </remarks>
    public M4uProperty<string> name = new M4uProperty<string>();
    public string Name { get => name.Value; set => name.Value = value; }

    public M4uProperty<float> price = new M4uProperty<float>();
    public float Price { get => price.Value; set => price.Value = value; }


    public M4u.M4uProperty<Sprite> iconTexture = new M4uProperty<Sprite>();
    public Sprite IconTexture { get => iconTexture.Value; set => iconTexture.Value = value; }

    M4u.M4uProperty<bool> isFirstPay = new M4uProperty<bool>();
    public bool IsFirstPay { get => isFirstPay.Value; set => isFirstPay.Value = value; }


    public void SetData(string _goodsId)
    {
        // goodsId is stored before the config lookup, so OnClick uses the new id even when no
        // config row is found.
        goodsId = _goodsId;

        goodsCfg = ConfigManager.Inst.config_IAPTable.FindGoods(goodsId);
        // When FindGoods returns null, the bound name, price, icon and first-pay flag keep the
        // values from an earlier SetData.
        if (goodsCfg != null)
        {
            Name = goodsCfg.goodsDesc;
            Price = goodsCfg.pay;
            IconTexture = goodsCfg.iconTexture;
            // A missing key or a count of 0 both count as never bought. For example, a count of 2
            // gives IsFirstPay false, and no entry gives true.
            if (RecordManager.rec.chargeMap.Product.ContainsKey(goodsCfg.id) &&
                RecordManager.rec.chargeMap.Product[goodsCfg.id] > 0)
            {
                IsFirstPay = false;
            }
            else
            {
                IsFirstPay = true;
            }
        }
    }

    public void OnClick()
    {
        IAPManager.Inst.func_BuyProduct_hx(goodsId, null);
    }

    #region quickSDK活动支付
    private static QuickSDKPayHandler.Delegate payCallback;
    private void RequestOrderId()
    {
        QuickSDKPayHandler handler = new QuickSDKPayHandler(goodsId, (bool success, object retBody) =>
        {
            if (success)
            {
                QuickSDKPayHandler.RetBody retOrderBody = (QuickSDKPayHandler.RetBody)retBody;
            }
        });
        handler.func_Send_hx();
    }

    #endregion

}
