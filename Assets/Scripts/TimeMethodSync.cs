/*
 * Fetches the server's current time and passes it to the caller as a TimeSyncResult. Unlike the
 * other methods here, it derives from API_Method rather than MemberAPI_Method. A success reply has
 * its "timeStamp" parsed with DateTimeUtils.SafetyParse. An exception in that step becomes code
 * 500 with null data, and other codes reach the callback unchanged.
 */
using UnityEngine;
using System;

public class TimeMethodSync : API_Method {
    public delegate void Callback(int code, string message, TimeSyncResult timeSyncResult = null);
    public Callback callback { get; set; }

    public override string methodName {
        get { return "time.sync"; }
    }

    public void Sync(Callback callback) {
        this.callback = callback;

        WWWRequestForm form = new WWWRequestForm();
        // The request carries only the default fields.
        AddDefaultToServerRequestForm(form);

        WWWRequest request = new WWWRequest(monoBehaviour,
                                            methodServerUrl,
                                            form);
        monoBehaviour.StartCoroutine(RequestData(request));
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result) {
        if (API_Helper.CodeIsSuccess(code)) {
            TimeSyncResult timeSyncResult = null;
            try {
                var timeStamp = DateTimeUtils.SafetyParse(result["timeStamp"].GetAsString(true));
                timeSyncResult = new TimeSyncResult(timeStamp);

            } catch (Exception e) {
                code = 500;
                message = e.Message;
            }

            callback(code, message, timeSyncResult);
        } else {
            callback(code, message);
        }
    }

    public override void OnRequestDataFailed(int code, string message) {
        callback(code, message);
    }

    /// <summary>
    /// Defines no codes of its own, only those inherited from API_Code.
    /// </summary>
    public class Code : API_Code {

    }
}
