/*
 * Holds a list of news entries, each with a title, a body and a timestamp parsed from text and
 * converted to UTC.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewsDefinitions
{
    public List<NewsDefinition> News = new List<NewsDefinition>();

    public class NewsDefinition
    {
        public string Title;
        public string Body;
        public DateTime Timestamp;

        public NewsDefinition(string _title, string _body, string _timestamp)
        {
            Title = _title;
            Body = _body;
            // DateTime.Parse throws on unparseable text; text without zone information is treated
            // as local time before conversion.
            Timestamp = DateTime.Parse(_timestamp).ToUniversalTime();
        }
    }
}
