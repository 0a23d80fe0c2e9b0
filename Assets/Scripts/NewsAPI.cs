/*
 * Exposes news loading as an RSG promise: DataCallback starts a news request through Data and,
 * depending on the result code, stores the list on Main.NewsManager.news and resolves, or rejects
 * with DataMethodException.
 */
using System;
using System.Collections.Generic;
using RSG;

public class NewsAPI : MonoSingleton<NewsAPI>, IAPI_DataCallback
{
    public IPromise DataCallback ()
    {
        Promise promise = new Promise (
                              (Action resolve,
                               Action<Exception> reject) => {
            NewsMethodData newsMethodData = new NewsMethodData ();
            var methodName = newsMethodData.methodName;

            try {
                Data ((code, message, newsData) => {
                    if (API_Code.CodeIsSuccess (code)) {
                        Main.NewsManager.news = newsData.newsList;
                        resolve ();
                    } else if (NewsMethodData.Code.CodeIsEmptyList (code)) {
                        Main.NewsManager.news = new List<News> ();
                        resolve ();
                    } else {
                        reject (new DataMethodException (methodName, code, message));
                    }
                });
            } catch (Exception e) {
                // Catches exceptions thrown while starting the request and rejects with code 500.
                reject (new DataMethodException (methodName, 500, e.Message));
            }
        });

        return promise;
    }

    public void Data (NewsMethodData.DataCallback callback)
    {
        new NewsMethodData { monoBehaviour = this }.GetData (callback);
    }
}
