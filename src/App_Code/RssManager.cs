/*
 * Turns RSS XML text into a list of Rss objects. Load parses the whole text, takes every "item"
 * element at any depth, and hands each one's markup to SerRss, which re-parses it, reads its child
 * fields and builds the Rss. SerDescription reduces the description to the text fragments that
 * contain Chinese characters. StartIndex and Length compute positions around a named tag by plain
 * string search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Windows;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace BaiduRSS.App_Code
{
    public class RssManager
    {
        //定义一个Rss类型的list
        private List<Rss> _items;

        public List<Rss> Items
        {
            get { return _items; }
            
        }
        //解析出标题、开始地址、子标题、链接地址等封装到Rss类型对象中，将Rss类型对象添加到list类型中
        public List<Rss> Load(string xmlContent)
        {
            List<Rss> items = new List<Rss>();
            // Any exception, including one from a single bad item, ends the loop; the message is
            // shown and the items added before the failure are still returned, so an empty or
            // unparsable feed yields an empty list.
            try
            {
                XDocument doc = XDocument.Parse(xmlContent);
                List<XElement> element = doc.Descendants("item").ToList();

                for (int i = 0; i < element.Count; i++)
                {
                    // The item's markup is re-parsed on its own, so in SerRss doc.Root is the item
                    // element itself.
                    Rss rss = SerRss(element[i].ToString());
                    items.Add(rss);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("对不起，出现未知异常!");
            }
            return items;
        }
        //序列化
        private Rss SerRss(string item)
        {

            //去除标记
            XDocument doc = XDocument.Parse(item);
            // Fields are read as XML, with or without CDATA; a missing one is null.
            string title = (string)doc.Root.Element("title");
            string link = (string)doc.Root.Element("link");
            // pubDate stays text here; Convert.ToDateTime below turns a missing value (null) into
            // DateTime.MinValue, while text it cannot parse throws, which Load catches.
            string pubDate = (string)doc.Root.Element("pubDate");
            string source = (string)doc.Root.Element("source");
            string author = (string)doc.Root.Element("author");
            // Unlike the other fields, a missing description becomes an empty string, so
            // SerDescription always receives a non-null value to split.
            string description = (string)doc.Root.Element("description") ?? string.Empty;
            //去除description中非汉字的内容
            string newDescription = SerDescription(description);

            //对实体类初始化
            Rss rss=new Rss(title,link,newDescription){Author=author,PubDate=Convert.ToDateTime(pubDate),Source=source};
            return rss;
           
        }
        //用正则表达式去除description中非中文内容
        private string SerDescription(string des)
        {
            StringBuilder sb = new StringBuilder();

            // Cutting at tag delimiters separates tag names from their text; for example,
            // "<p>新闻</p>" splits into "p", "新闻" and "/p", and only "新闻" survives the filter below.
            string[] arr = des.Split(new string[] { "\t", "<", ">", "/>" }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < arr.Length; i++)
            {
                //匹配是否是汉字
                Regex rx = new Regex("[一-﨩]"); 
                // IsMatch needs just one character in the range, so a fragment such as "今日 10 点"
                // is kept whole, digits and spaces included; kept fragments are joined with no
                // separator.
                if (rx.IsMatch(arr[i]))
                {
                    sb.Append( arr[i]);//符合则拼接

                }

            }
          
            return sb.ToString();

        }
        //移除空格
        private void RemoveSpace(string str)
        {
            int len1 = str.IndexOf("<");
            int len2 = str.IndexOf(">");
            int len3 = str.IndexOf("/>");

            int start = str.IndexOf("<");
            int end1 = str.IndexOf(">");
            int end2 = str.IndexOf("/>");
            int length=0;
            if (end1 > end2)
            {
                length = end2 - start;
            }
            else 
            {
                length = end1 - start;
            }
            str.Remove(start, length);
                                  
            if (len1>-1||len2>-1||len3>-1)
            {
                RemoveSpace(str);
                
            }

        }
        //得到标签的开始坐标
        private int StartIndex(string str, string start)
        {
            // Adds the tag's length and 11 to the position of "<tag>"; when the tag is absent
            // IndexOf gives -1, so the result is the tag length plus 10.
            int startIndex = str.IndexOf("<" + start + ">") + start.Length + 11;
            return startIndex;

        }
        //得到标签的结尾坐标
        private int Length(string str, string end)
        {
            // Uses the last closing tag, so with repeated tags the span runs to the final one.
            int endIndex = str.LastIndexOf("</" + end + ">");
            int startIndex = StartIndex(str, end);
            return endIndex - startIndex-3;
        }
    }
}
