/*
 * Shows the sub-areas of one news group and opens Details for the chosen one. OnNavigatedTo reads
 * the group title and newsType from the query string, loads FocusNews.xml for "focus" or
 * NewNews.xml for "news", and lists the name attribute of every Aero element under the Type
 * element with that name. The type field set there is read again on selection so the same file
 * name is passed on to Details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Tasks;
using System.Windows.Resources;
using HtmlAgilityPack;
using System.ComponentModel;
using BaiduRSS.App_Code;

namespace BaiduRSS.Category
{
    public partial class Category : PhoneApplicationPage
    {
        /// <summary>
        /// Holds the newsType from the query string; any value other than "focus" leaves the list
        /// empty on arrival and maps to NewNews.xml on selection.
        /// </summary>
        string type = string.Empty;
        public Category()
        {
            InitializeComponent();
          
        }

       

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            if (NavigationContext.QueryString.ContainsKey("title"))
            {
                string title = this.NavigationContext.QueryString["title"];
                // The newsType key is read whenever title is present; the dictionary indexer
                // throws if it is missing.
                type = this.NavigationContext.QueryString["newsType"];
                switch (type)
                { 
                  case "focus":
                        //从文件中获得新闻的分类
                        InitialFocus(title);
                        break;
                    case "news":
                        InitialNews(title);
                        break;
                }
               

            }
        }
        private void InitialFocus(string title)
        {
            string xml = XMLManager.LoadXML("FocusNews.xml");
            var list = Result(title,xml);
            lstCategory.ItemsSource = list;
        }
       
        private void InitialNews(string title)
        {
            string xml = XMLManager.LoadXML("NewNews.xml");
            var list = Result(title, xml);
            lstCategory.ItemsSource = list;
        }
        //解析xml文件
        private List<string> Result(string title,string xmlContent)
        {
            XDocument doc = XDocument.Parse(xmlContent);
            // If no Type element has a matching name, the list is empty and indexing its first
            // entry throws.
            var resultType = doc.Descendants("Type").Where(del => del.Attribute("name").Value == title).ToList();
            string resultAero = resultType[0].ToString();
            // Re-parsing only the first matching Type's markup limits the Aero search below to
            // that group, so same-named areas in other groups are not picked up.
            doc =XDocument.Parse(resultAero);
            var result = doc.Descendants("Aero").Select(de => de.Attribute("name").Value).ToList();
            return result;
        }
      
        private void lstCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lstCategory.SelectedIndex == -1) return;
            string title = lstCategory.SelectedItem.ToString();
            string fileName = this.type == "focus" ? "FocusNews.xml" : "NewNews.xml";
            // The area name goes into the query string as is; Details uses it to find the same
            // Aero element again.
            string strUri = string.Format("/Category/Details.xaml?title={0}&fileName={1}", title, fileName);
            NavigationService.Navigate(new Uri(strUri, UriKind.Relative));
        }
    }
}
