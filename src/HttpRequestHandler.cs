/*
 * Base for every server call: builds a BestHTTP request for a server type and sub path, sends it,
 * and turns the raw reply into a status code plus JSON text for subclasses. The constructor
 * creates the request, and subclasses then fill its body. func_Send_hx either sends the request
 * or, when NetConfigManager reports offline, calls FakeHandle after half a second. HandlePreHandle
 * filters transport failures and HTML error pages, splits off the status code and passes the rest
 * to func_Handle_hx. Cookies from a response are kept in one static list shared by all handlers
 * and added to later requests.
 */
using System.Collections;
using UnityEngine;
using BestHTTP;
using BestHTTP.Cookies;
using System.Collections.Generic;
using System;

public abstract class HttpRequestHandler
{
    /// <summary>
    /// Runs before the subclass constructor body, so the serverType and subAddress overrides
    /// reached through address must not depend on fields that a subclass constructor sets. The
    /// timeout field is already initialized to 8 seconds when this body runs.
    /// </summary>
    public HttpRequestHandler()
    {
        var uri = new Uri(address);
        request = new HTTPRequest(uri, methods, HandlePreHandle);
        // The udid header is the device id with eight random digits appended, so it differs for
        // each handler instance.
        var device = SystemInfo.deviceUniqueIdentifier;
        device += UnityEngine.Random.Range(10000000, 99999999).ToString();
        request.AddHeader("udid", device);
        request.Timeout = TimeSpan.FromSeconds(timeout);
    }
    public virtual ServerType serverType { get { return ServerType.LogicServer; } }
    public virtual string subAddress { get { return string.Empty; } }
    public string address
    {
        get
        {
            return string.Format("http://{0}/{1}/", GetServerAddress(),subAddress);
        }
    }
    /// <summary>
    /// Returns an empty string for any server type not handled below.
    /// </summary>
    protected virtual string GetServerAddress()
    {
        var result = string.Empty;
        if(serverType == ServerType.LoginServer)
        {
            result = NetConfigManager.Inst.login_server;
        }
        else if (serverType == ServerType.LogicServer)
        {
            result = NetConfigManager.Inst.logicServerInfo.combinedLocation;
        }
        else if (serverType == ServerType.PayServer)
        {
            result = NetConfigManager.Inst.pay_server;
        }
        else if (serverType == ServerType.ChatServer)
        {
            result = NetConfigManager.Inst.chat_server;
        }
        return result;
    }
    public virtual HTTPMethods methods { get { return HTTPMethods.Post; } }
    public bool showLoading = true;
    readonly int max_timeout_times = 3;
    readonly int timeout = 8;
    public virtual void func_Send_hx()
    {
        // With no network the user is sent back to the login state and nothing is sent.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MessageVC.Show("网络连接失败！");
            GameStateManager.Inst.ToState(GameStateEnum.Login);
            return;
        }
        if(cookie != null)
        {
            request.Cookies.AddRange(cookie);
        }
        if (NetConfigManager.Inst.online)
        {
            request.Callback = HandlePreHandle;
            request.DisableCache = true ;
            request.Send();
        }
        else
        {
            // Offline mode never touches the network; the coroutine delivers FakeHandle instead.
            CommonObjects.Inst.StartCoroutine(WaitForFakeHandle());
        }
        if (showLoading)
        {
            CommonObjects.Inst.loadingUI.Component.gameObject.SetActive(true);
        }
        
        Debug.Log(string.Format("Send to {0}", request.Uri.ToString()));
        string str = string.Empty;
        if (request.RawData != null)
        {
            str = System.Text.Encoding.UTF8.GetString(request.RawData);
        }
        Debug.Log(string.Format("RawData {0}", str));
        Debug.Log(string.Format("Cookie{0}", request.Cookies));
    }

    public virtual void HandlePreHandle(HTTPRequest req, HTTPResponse resp)
    {
        if (showLoading)
        {
            CommonObjects.Inst.loadingUI.Component.gameObject.SetActive(false);
        }
        switch (req.State)
        {
            case HTTPRequestStates.Finished:
                // Only Finished falls through to the parsing below. An empty body, or one starting
                // with '<', is logged but still parsed.
                if (resp.Data.Length <= 0 || resp.Data[0] == '<')// html error
                {
                    Debug.LogError("Data error!");
                }
                break;
            case HTTPRequestStates.Error:
                Debug.LogError("Request Finished with Error! " + (req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception"));
                MessageVC.Show(string.Format("服务器维护中({0})", req.Exception != null ? req.Exception.Message : string.Empty));
                GameStateManager.Inst.ToState(GameStateEnum.Login);
                return;
            case HTTPRequestStates.Aborted:
                Debug.LogWarning("Request Aborted!");
                return;
            case HTTPRequestStates.ConnectionTimedOut:
                Debug.LogError("Connection Timed Out!");
                TimeOut();
                return;
            case HTTPRequestStates.TimedOut:
                Debug.LogError("Processing the request Timed Out!");
                TimeOut();
                return;
            default:
                return;
        }
        // Replaces the cookie list shared by all handlers, not just this one.
        if (resp.Cookies != null)
        {
            cookie = resp.Cookies;
        }
        // Result
        string text = resp.DataAsText;
        if(text.Contains("<!DOCTYPE html>"))
        {
            string msg = string.Format("服务器发生未知错误\n{0}\n{1}",request.Uri.ToString(),request.RawData != null ? System.Text.Encoding.UTF8.GetString(request.RawData) : string.Empty);
            AlertVC.Show(msg);
            return;
        }
        Debug.Log(string.Format("Receive {0}", text));
        // Decode Status Code
        if (text.Length < 4)
        {
            return;
        }
        int statusCode = 0;
        string jsonStr = string.Empty;
        // Array form: the four characters after the first quote are the code, and the JSON runs
        // from the first '{' up to, but not including, the last character. Example:
        // ["1000",{"a":1}] gives code 1000 and {"a":1}.
        if (text[0] == '[')
        {
            statusCode = Convert.ToInt32(text.Substring(text.IndexOf('"') + 1, 4));
            int index = text.IndexOf('{');
            if (index >= 0)
            {
                jsonStr = text.Substring(index, text.Length - index - 1);
            }
        }
        else
        {
            // Plain form: the first four characters are the code and the rest is JSON, e.g.
            // 1000{"a":1}. If those characters are not a number, the whole text is treated as
            // successful JSON.
            try
            {
                statusCode = Convert.ToInt32(text.Substring(0, 4));
                jsonStr = text.Substring(4);
            }
            catch(Exception)
            {
                statusCode = (int)ReturnCode.EnumSuccess;
                jsonStr = text;
            }
        }
        // Code 1007 returns to login without reaching func_Handle_hx, but only for handlers whose
        // IsPrintErrCode returns true.
        if (statusCode != (int)ReturnCode.EnumSuccess && IsPrintErrCode())
        {
            CommonFunctions.PrintErrorCode(statusCode);
            if(statusCode == 1007)
            {
                GameStateManager.Inst.ToState(GameStateEnum.Login);
                return;
            }
        }
        func_Handle_hx(statusCode, jsonStr);
    }

    IEnumerator WaitForFakeHandle()
    {
        yield return new WaitForSeconds(0.5f);
        if (showLoading)
        {
            CommonObjects.Inst.loadingUI.Component.gameObject.SetActive(false);
        }
        FakeHandle();
    }

    public virtual void func_Handle_hx(int statusCode, string jsonStr) { }
    public virtual void FakeHandle() { }
    /// <summary>
    /// Resends the same request object. With max_timeout_times at 3, the first and second timeouts
    /// each resend and the third returns to login, so at most three attempts go out per handler.
    /// </summary>
    public virtual void TimeOut()
    {
        MessageVC.Show("连接超时");
        timeOutTimes++;
        if (timeOutTimes >= max_timeout_times)
        {
            GameStateManager.Inst.ToState(GameStateEnum.Login);
        }
        else
        {
            func_Send_hx();
        }
    }

    public virtual bool IsPrintErrCode() { return true; }

    public HTTPRequest request;
    int timeOutTimes;
    static List<Cookie> cookie;
}
