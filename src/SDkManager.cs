/*
 * Global singleton, reached through Inst and created on demand, that forwards payments and
 * game-data reports to BT185SDKManager.instance. enterGame submits codes 1 then 3, CreatRole
 * submits 2 and updateRole submits 4, while login and Exit have empty bodies. The file also
 * defines SetPropertyAttribute, a property attribute carrying a name fixed at construction and a
 * settable IsDirty flag.
 */
using System;
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement;

/// <summary>
/// 全局单件
/// </summary>
public class SDkManager : MonoBehaviour
{

    private static SDkManager _sInst = null;
    public static SDkManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(SDkManager)) as SDkManager;
            }
            if (_sInst == null)
            {
                GameObject go = new GameObject("SDkManager");

                _sInst = go.AddComponent<SDkManager>();

                Debug.Log("Could not locate an IAPManager object. It was Generated Automaticly.");
            }
            return _sInst;
        }
    }



    public void login()
    {
    }


    /// <summary>
    /// cb is handed to the SDK unchanged and may be null; this method does no checks of its own.
    /// </summary>
    public void Pay(string _productId, Action<int> cb = null)
    {
        BT185SDKManager.instance.Pay(_productId, cb);
    }


    public void Exit()
    {

    }

    public void enterGame()
    {
        // The two codes are submitted in this order, 1 before 3.
        BT185SDKManager.instance.SubmitGameData(1);
        BT185SDKManager.instance.SubmitGameData(3);
    }


    /// <summary>
    /// 创建角色
    /// </summary>
    public void CreatRole()
    {
        BT185SDKManager.instance.SubmitGameData(2);
    }

    /// <summary>
    /// 提交等级
    /// </summary>
    public void updateRole()
    {
        BT185SDKManager.instance.SubmitGameData(4);
    }
}


[XLua.Hotfix]
public class SetPropertyAttribute : PropertyAttribute
{
    public SetPropertyAttribute(string name)
    {
        Name = name;
    }
    public string Name { get; private set; }
    public bool IsDirty { get; set; }
}
