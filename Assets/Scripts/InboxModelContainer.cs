/*
 * Shared cache of the inbox response with a one-minute freshness window. Assigning TempInboxData
 * stamps the current time, and CheckIsTempDataNotExpire reports the data as fresh until that
 * minute passes. FetchInboxData calls InboxAPI only when the cache is stale and reports success
 * through the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InboxModelContainer : Singleton<InboxModelContainer>
{
    private TimeSpan dataTempTimeSpan = new TimeSpan(0,1,0);
    private InboxData _tempInboxData;
    private DateTime dataTempTimeStamp;

    public InboxData TempInboxData
    {
        get { return _tempInboxData; }
        set
        {
            _tempInboxData = value;
            dataTempTimeStamp = DateTime.Now;
        }
    }
    
    public int GetInboxCount()
    {
        return this.GetGiftCount() + GetMailCount();
    }
    
    public int GetGiftCount()
    {
        return TempInboxData.gifts.Count;
    }
    
    public int GetMailCount()
    {
        // Counts only unread mails, so GetInboxCount adds gifts and unread mails.
        return TempInboxData.mails.FindAll(mail => { return !mail.isRead; }).Count;

    }

    public void FetchInboxData(PreLoadInboxDataCallback callback = null)
    {
        Debug.Log("PreLoadInboxData");
        if (CheckIsTempDataNotExpire())
        {
            if (callback != null) callback(true);
        }
        else
        {
            // Writing the backing field skips the timestamp, so counters read empty lists during
            // the request while the data still counts as stale.
            _tempInboxData = new InboxData
            {
                gifts = new List<GiftData>(),
                mails = new List<MailData>()
            };
            MonoSingleton<InboxAPI>.Instance.GetInboxData((code, message, inboxData) =>
            {
                if (API_Code.CodeIsSuccess(code))
                {
                    TempInboxData = inboxData;
                    if (callback != null) callback(true);
                }
                else
                {
                    Debug.LogWarning("PreLoadInboxData failed.");
                    if (callback != null) callback(false);
                }
            });
        }
        Debug.Log("Out");
    }

    public bool CheckIsTempDataNotExpire()
    {
        // Data stored 59 seconds ago passes; at 60 seconds or more the difference is no longer
        // below the span and the check fails.
        return dataTempTimeStamp.IsNotNull() && ((DateTime.Now.Subtract(dataTempTimeStamp)) < (dataTempTimeSpan)) && TempInboxData.IsNotNull();
    }
    
    public delegate void PreLoadInboxDataCallback(bool success);
}
