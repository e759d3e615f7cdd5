/*
 * Holds one feed entry: title, link, publication date, source, author and description, each a
 * plain property over its own private backing field.
 */
using System;

namespace BaiduRSS.App_Code
{
    //Rss实体类
    public class Rss
    {
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Link
        {
            get { return _link; }
            set { _link = value; }
        }

        public DateTime PubDate
        {
            get { return _pubDate; }
            set { _pubDate = value; }
        }

        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }


        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }


        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private string _title;
        private string _link;
        private DateTime _pubDate;
        private string _source;
        private string _author;
        private string _description;


        /// <summary>
        /// Only title, link and description are set here; Author and Source stay null and PubDate
        /// stays DateTime.MinValue unless assigned afterwards, which RssManager.SerRss does through
        /// an object initializer.
        /// </summary>
        public Rss(string title, string link, string description)
        {
            _title = title;
            _link = link;
            _description = description;
        }

    }
}
