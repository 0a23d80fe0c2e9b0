/*
 * Holds a list of News entries, initialised empty rather than null.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewsData 
{
    public List<News> newsList = new List<News>();
}
