/*
 * Sends the Facebook ID to the server's member.facebook.binding method and passes the reply's code
 * and message straight to the callback. The reply body is never read, so there is no parsing step
 * that could fail. Success and failure both reach the callback unchanged.
 */
using UnityEngine;

public class MemberFacebookMethodBinding : MemberAPI_Method
{
    public delegate void BindingCallback(int code, string message);

    public class Code : API_Code
    {
    }

    public BindingCallback callback { get; set; }

    public override string methodName
    {
        get
        {
            return "member.facebook.binding";
        }
    }

    public void FacebookBinding(MemberFacebookBindingRequest requestData, BindingCallback callback)
    {
        // Stored on the instance, so a second FacebookBinding call on the same object would
        // replace this callback.
        this.callback = callback;
        WWWRequestForm wwwRequestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(wwwRequestForm);
        wwwRequestForm.AddField("FBID", requestData.FBID);

        WWWRequest wwwRequest = new WWWRequest(monoBehaviour, methodServerUrl, wwwRequestForm);
        monoBehaviour.StartCoroutine(RequestData(wwwRequest));
    }

    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "FBID");
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        callback(code, message);
    }

    public override void OnRequestDataFailed(int code, string message)
    {
        callback(code, message);
    }

}
