/*
 * Looks up a feed address in a packaged XML file, downloads the feed and lists its entries.
 * OnNavigatedTo calls GetUri, which sets the uri field from the value attribute of the Aero
 * element whose name matches the title, then starts an asynchronous download with the WebClient
 * built in the constructor. The completed handler passes the text to RssManager.Load and binds the
 * result, and tapping an entry opens its link in the phone's browser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Xml.Linq;

using Microsoft.Phone.Tasks;
using System.Text;
using HtmlAgilityPack;
using System.ComponentModel;
using BaiduRSS.App_Code;

namespace BaiduRSS.Category
{
    public partial class Details : PhoneApplicationPage
    {
        string uri = string.Empty;
        public Details()
        {
            InitializeComponent();
            webClient = new WebClient();
            // The downloaded bytes are decoded with Gb2312Encoding instead of the WebClient's
            // default encoding.
            webClient.Encoding = new Gb2312Encoding();
            webClient.DownloadStringCompleted +=new DownloadStringCompletedEventHandler(webClient_DownloadStringCompleted);

        }
       
        WebClient webClient;
        List<Rss> lstRss;
        //注意异步方法异步获得XML
        void webClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // Network and HTTP failures arrive here through e.Error rather than as exceptions from
            // the call that started the download.
            if(e.Error==null)
            {
                UpdateFeedList(e.Result);
            }
            else
            {
                MessageBox.Show("对不起，网络连接失败!");
            }
            
        }
        void UpdateFeedList(string feedXML)
        {
            RssManager rssManager = new RssManager();
            lstRss = rssManager.Load(feedXML);
            // Load returns an empty list both for a feed without items and after its own parse
            // error message, so this message can follow that one.
            if (lstRss.Count == 0)
            {
                MessageBox.Show("没有最新动向！");
                return;
            }
            lstFeed.ItemsSource = lstRss;
        
        }
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            if (NavigationContext.QueryString.ContainsKey("title"))
            {       
                string fileName = this.NavigationContext.QueryString["fileName"];
                string title = this.NavigationContext.QueryString["title"];
                GetUri(fileName,title);
                // Each "replace" in the stored value becomes "&"; for example, "a?x=1replacey=2"
                // becomes "a?x=1&y=2".
                uri = uri.Replace("replace", "&");
                
                try
                {
                   // The catch only sees exceptions thrown while starting the request, such as a
                   // malformed absolute address; download failures come to the completed handler.
                   webClient.DownloadStringAsync(new Uri(uri, UriKind.Absolute));
                }
                catch (Exception ex)
                {
                    MessageBox.Show("网络连接失败!请重新连接!");
                }
                             
            }
        }
        //用查询方法确定uri
        public void GetUri(string fileName,string title)
        {
            string xmlContent = XMLManager.LoadXML(fileName);
            XDocument doc = XDocument.Parse(xmlContent);
            // FirstOrDefault leaves uri null when no Aero element has that name.
            uri = doc.Descendants("Aero").Where(del => del.Attribute("name").Value == title).Select(de => de.Attribute("value").Value).FirstOrDefault();
           
        }
        private void feedListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //单击列表项在内置浏览器中打开
            if (lstFeed.SelectedIndex == -1) return;
            Rss rss = lstFeed.SelectedItem as Rss;
            if (rss != null)
            {
                WebBrowserTask webBrowserTask = new WebBrowserTask();
                // Link must be an absolute address, since this Uri constructor has no relative
                // kind.
                webBrowserTask.Uri = new Uri(rss.Link);
                webBrowserTask.Show();
            }
        }
    }
}
