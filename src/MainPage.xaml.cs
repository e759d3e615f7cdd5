/*
 * Start page with a pivot of two news kinds. A pivot change fills lstFocus from the Type names in
 * FocusNews.xml (index 0) or lstNews from those in NewNews.xml (index 1), each list only once.
 * Picking a name navigates to Category with that name and a newsType of "focus" or "news" taken
 * from the pivot index. SubTitle and SubUri cut substrings between quote and tag characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Resources;
using System.Xml.Linq;
using BaiduRSS.App_Code;

namespace BaiduRSS
{
    public partial class MainPage : PhoneApplicationPage
    {
        private Dictionary<string, string> dicFocus;
        public MainPage()
        {
            InitializeComponent();
            // Created empty here and filled nowhere.
            dicFocus = new Dictionary<string, string>();

            
        }

        //选择不同的新闻类型
        private void pivotNewsType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first two pivot items are handled; any other index does nothing.
            switch (pivotNewsType.SelectedIndex)
            { 
                case 0:
                    InitialFocus();
                    break;
                case 1:
                    InitialNews();
                   break;
            }

        }
        //解析聚焦的种类名称
        private void InitialFocus()
        {
            // A list that already has items was filled on an earlier pivot change, so the file is
            // not parsed again.
            if (lstFocus.Items.Count > 0) return;
            string xmlContent = XMLManager.LoadXML("FocusNews.xml");
            XDocument doc = XDocument.Parse(xmlContent);
            var result = doc.Descendants("Type")
                .Select(de => de.Attribute("name").Value).ToList();
            lstFocus.ItemsSource = result;
        }
        //解析新闻的种类名称
        private void InitialNews()
        {
            if (lstNews.Items.Count > 0) return;
            string xmlContent = XMLManager.LoadXML("NewNews.xml");
            XDocument doc = XDocument.Parse(xmlContent);
            var result = doc.Descendants("Type")
                .Select(de => de.Attribute("name").Value).ToList();
            lstNews.ItemsSource = result;
        }
        //解析title并得到子标题
        private string SubTitle(string title)
        {
            // Returns the text between the first and last double quote; for example, for name="体育"
            // the first quote is at 5, so start is 6, length is 8 - 6 = 2, and the result is 体育.
            // With fewer than two quotes the length is negative and Substring throws.
            int start = title.IndexOf("\"") + 1;
            int length = title.LastIndexOf("\"") - start;
            return title.Substring(start, length);
        }
        //得到地址
        private string SubUri(string uri)
        {
            int start = uri.IndexOf("\"");
            int end = uri.LastIndexOf("/>");
            if (end == -1)
                end = uri.LastIndexOf(">\r\n");

            int length = end - start;
            return uri.Substring(start, length);

        }
        //选择不同分类跳转到不同页
        private void lstNews_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Handles selections from both lists, so the sender decides which list's item is read.
            ListBox lst = sender as ListBox;
            if (lst.SelectedIndex == -1) return;
            string title = lst.SelectedItem.ToString();
            // The newsType follows the current pivot item, so Category loads the same file this
            // list came from.
            string typeNews = pivotNewsType.SelectedIndex == 0 ? "focus" : "news";
            string strUri = string.Format("/Category/Category.xaml?title={0}&newsType={1}", title, typeNews);
            NavigationService.Navigate(new Uri(strUri, UriKind.Relative));
            // Cleared so that the same group can be tapped again after back.
            lst.SelectedIndex = -1;
        }
    }
}
