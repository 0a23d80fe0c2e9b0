/*
 * Queries server.status.data with the device OS type and parses the server and client sections of
 * the reply into ServerStatusData for a stored callback. GetData sends the request;
 * OnRequestDataSuccess parses only on a success code and turns any parse error into code 500 with
 * null data, and OnRequestDataFailed forwards the failure code.
 */
using System;
using RSG;

public class ServerStatusMethodData : DataAPI_Method
{
    public delegate void DataCallback (int code, string message, ServerStatusData serverStatusData = null);

    public class Code : API_Code
    {
        public const int EMPTY_LIST_CODE = 400;
    }

    public DataCallback callback { get; set; }

    public override string methodName {
        get{ return "server.status.data";}
    }

    protected override string fileName {
        get{ return "ServerStatus"; }
    }

    public void GetData (DataCallback callback, ServerStatusDataRequest serverStatusDataRequest)
    {
        this.callback = callback;

        WWWRequestForm form = new WWWRequestForm ();

        AddDefaultToServerRequestForm (form);
        // osType is required: ValidateServerRequestForm checks this key along with the base
        // defaults.
        form.AddField ("osType", serverStatusDataRequest.osType);

        WWWRequest request = new WWWRequest (monoBehaviour, methodServerUrl, form);
        monoBehaviour.StartCoroutine (RequestData (request));
    }

    public override void OnRequestDataSuccess (int code, string message, JSONObject result)
    {
        ServerStatusData serverStatusData = null;
        if (API_Code.CodeIsSuccess (code)) {
            try {
                serverStatusData = GetServerStatusData (result);

            } catch (Exception e) {
                code = 500;
                message = e.Message;
            }
        }

        callback (code, message, serverStatusData);
    }

    public override void OnRequestDataFailed (int code, string message)
    {
        callback (code, message);
    }

    /// <summary>
    /// Reads status from the server object, converting its integer with EnumUtil.ConvertToEnum, and
    /// reads appVersion and storeUrl from the client object.
    /// </summary>
    public static ServerStatusData GetServerStatusData (JSONObject result)
    {
        var serverJson = result ["server"];
        var clientJson = result ["client"];

        ServerStatusType serverStatus = EnumUtil.ConvertToEnum<ServerStatusType> (serverJson ["status"].GetInteger ());
        int appVersion = clientJson ["appVersion"].GetInteger ();
        var storeUrl = clientJson ["storeUrl"].GetString ();

        ServerStatusData serverStatusData = new ServerStatusData (serverStatus, appVersion, storeUrl);

        return serverStatusData;
    }

    public override void ValidateServerRequestForm (ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm (serverRequestForm);
        ValidateServerRequestFormByKey (serverRequestForm, "osType");
    }
}
