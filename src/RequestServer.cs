/*
 * Runs one POST to the server as a Unity coroutine. The RequestData envelope (controller, method
 * and payload) is JSON-encoded and sent with the collected headers through WWW, and the reply is
 * parsed with SimpleJSON. error is taken from a JSON "error" field, a transport error or an empty
 * body. result is set from the "result" field only when error is still null. Then the Completed
 * handlers run once and are cleared.
 */
using System;
using System.Collections;
using UnityEngine;
using Unity.Helpers;
using SimpleJSON;
using System.Text;
using System.Collections.Generic;

public class RequestServer
{
    /// <summary>
    /// Handlers from ApiServer and from the caller run in the order they were subscribed.
    /// </summary>
    public Action<RequestServer> Completed;

    private Dictionary<string, string> headers = new Dictionary<string, string>();

    public JSONNode result;

    public RequestServer(string url, string controller, string method, object data)
    {
        this.url = url;
        this.requestData = new RequestData(controller, method, data);
    }

    public object error
    {
        get;
        private set;
    }

    public bool hasError
    {
        get
        {
            return null != this.error;
        }
    }

    private string url
    {
        get;
        set;
    }

    private RequestData requestData
    {
        get;
        set;
    }

    public void AddHeader(string name, string value)
    {
        // Dictionary.Add throws on a repeated name, so each header can be added only once.
        headers.Add(name, value);
    }

    public IEnumerator Execute()
    {
        byte[] sendData = Encode(this.requestData);
        // Because Content-Length is added here, running Execute a second time on the same request
        // throws.
        headers.Add("Content-Length", sendData.Length.ToString());
        using (var request = new WWW(this.url, sendData, headers))
        {
            yield return request;

            JSONNode response = Decode(request.bytes);
            // Any child under "error" marks the request as failed.
            if ((null != response) && (response["error"].Count != 0))
            {
                this.error = response["error"].AsObject;
            }
            // A transport error overwrites a JSON error.
            if (request.error != null)
                this.error = request.error;
            // An empty body carries no result, so it fails the request.
            if (error == null && null == response)
                this.error = "Empty response";
            if (error == null)
                result = response["result"];
        }

        if (null != Completed)
            Completed(this);

        // Cleared so the handlers cannot fire a second time.
        Completed = null;
    }

    static byte[] Encode(object data)
    {
        return Encoding.UTF8.GetBytes(JsonHelper.Json(data));
    }

    static JSONNode Decode(byte[] bytes)
    {
        // An empty body gives null, which Execute turns into the "Empty response" error.
        if (bytes.Length == 0)
        {
            return null;
        }

        return JSONNode.Parse(Encoding.UTF8.GetString(bytes));
    }
}

/// <summary>
/// Outer JSON envelope: controller and method route the call on the server, and data is the payload
/// built by ApiServer.
/// </summary>
class RequestData
{
    public string controller;
    public string method;
    public object data;

    public RequestData(string controller, string method, object data)
    {
        this.controller = controller;
        this.method = method;
        this.data = data;
    }
}
