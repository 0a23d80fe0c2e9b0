/*
 * Fetches news for the current localization language from news.data and parses the news array into
 * a list of News for a stored callback. GetData sends the request; OnRequestDataSuccess validates
 * and parses the reply, keeping EmptyListException's own code for an empty array and using 500 for
 * other parse errors, and OnRequestDataFailed forwards the failure. Code adds the CodeIsEmptyList
 * check that NewsAPI uses to treat an empty list as success.
 */
using System;
using System.Collections.Generic;

public class NewsMethodData : DataAPI_Method
{
    public delegate void DataCallback (int code, string message, NewsData newsData = null);

    public class Code : API_Code
    {
        public const int EMPTY_LIST_CODE = 400;

        public static bool CodeIsEmptyList (int code)
        {
            return (code == EMPTY_LIST_CODE);
        }
    }

    public DataCallback callback { get; set; }

    public override string methodName
    {
        get{ return "news.data";}
    }

    protected override string fileName
    {
        get{ return "News"; }
    }

    public void GetData (DataCallback callback)
    {
        this.callback = callback;

        WWWRequestForm form = new WWWRequestForm ();
        AddDefaultToServerRequestForm (form);
        // The current Localization.language is sent with every news request.
        form.AddField ("language", Localization.language);

        WWWRequest request = new WWWRequest (monoBehaviour, methodServerUrl, form);
        monoBehaviour.StartCoroutine (RequestData (request));
    }

    public override void OnRequestDataSuccess (int code, string message, JSONObject result)
    {
        if (API_Helper.CodeIsSuccess (code)) {
            NewsData newsData = null;
            try {
                newsData = new NewsData ();
                newsData.newsList = GetNewsList (result);

            } catch (EmptyListException e) {
                // A news array with zero entries keeps the exception's own code instead of 500;
                // newsData was already created at this point, so the callback gets a NewsData
                // whose newsList was never assigned.
                code = e.Code;
                message = e.Message;

            } catch (Exception e) {
                code = 500;
                message = e.Message;
            }

            // Called on both parse success and failure, so the caller must check code before
            // reading newsData.
            callback (code, message, newsData);
        } else {
            callback (code, message);
        }
    }

    public override void OnRequestDataFailed (int code, string message)
    {
        callback (code, message);
    }

    public static List<News> GetNewsList (JSONObject json)
    {
        // Validation runs before the loop: a missing news key throws KeyNotFoundException and an
        // array with zero entries throws EmptyListException.
        ValidateHasNewsArray (json);

        try {
            List<News> newsList = new List<News> ();
            json ["news"].GetJsonObjectList ().ForEach ((JSONObject newsJsonObject) => {
                News news = GetNews (newsJsonObject);
                newsList.Add (news);
            });

            return newsList;

        } catch (Exception e) {
            throw e;
        }
    }

    public static News GetNews (JSONObject newsJsonObject)
    {
        try {
            News news = new News ();
            news.title = newsJsonObject ["title"].GetAsString ();
            news.newsType = (News.NewsType)newsJsonObject ["type"].GetAsInteger ();
            news.imagePath = newsJsonObject ["imageUrl"].GetAsString ();
            news.description = newsJsonObject ["description"].GetAsString ();

            // Each type needs a different extra field: popup, shop and world-map events cast
            // subType to their own enum, EventUrl reads url, and EventNormal needs nothing. Any
            // other type value throws, which fails the whole list.
            switch (news.newsType) {
            case News.NewsType.EventNormal:
                break;
            
            case News.NewsType.EventPopUp:
                news.popUpEvent = (StatusBar.PurchasePanelType)newsJsonObject ["subType"].GetAsInteger ();
                break;

            case News.NewsType.EventShop:
                news.shopEvent = (GameManager.Shop)newsJsonObject ["subType"].GetAsInteger ();
                break;

            case News.NewsType.EventWorldMap:
                news.worldmapEvent = (News.WorlMapEvent)newsJsonObject ["subType"].GetAsInteger ();
                break;

            case News.NewsType.EventUrl:
                news.url = newsJsonObject ["url"].GetAsString ();
                break;

            default:
                throw new ArgumentOutOfRangeException ("switch (news.newsType) unhandle case " + news.newsType.ToString ());
            }

            return news;

        } catch (Exception e) {
            throw e;
        }
    }

    public static void ValidateHasNewsArray (JSONObject json)
    {
        string key = "news";
        if (!json.HasField (key)) {
            throw new KeyNotFoundException ("Not found " + key + " key.");
        } else if (json [key].Count < 1) {
            throw new EmptyListException (key);
        }
    }
}
