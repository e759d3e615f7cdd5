/*
 * Drives the whole app through PhoneHost.Program.Run with scripted commands and checks the printed
 * screens: MainPage's pivots and groups, a group's feed list and going back, and, against a local
 * FeedServer, a feed's headlines, the tap that opens a link, and the messages for a missing or
 * empty feed. Screens splits the output at the "== " that begins each printed screen.
 */
using System;
using System.IO;
using System.Net.Sockets;
using Xunit;

namespace BaiduRSS.Tests
{
    // Through the console phone as the start joins it: commands in, screens out.
    public class PhoneTests
    {
        internal static string Run(string commands)
        {
            StringWriter output = new StringWriter();
            PhoneHost.Program.Run(new StringReader(commands), output);
            return output.ToString();
        }

        internal static string[] Screens(string commands)
        {
            // RemoveEmptyEntries drops the empty piece before the first marker.
            return Run(commands).Split("== ", StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void MainPageListsTheGroupsOfBothPivotsAndBackCloses()
        {
            // Start shows pivot 0 and "pivot 1" swipes; "back" on the only page closes the app, so
            // the final 1 is never read and exactly two screens print.
            string[] screens = Screens("pivot 1\nback\n1\n");

            Assert.Equal(new[]
            {
                "BaiduRSS.MainPage\nRSS\n[聚焦] 新闻\n0 国内\n1 国际\n2 财经\n",
                "BaiduRSS.MainPage\nRSS\n聚焦 [新闻]\n0 国内\n1 国际\n2 财经\n"
            }, screens);
        }

        [Theory]
        [InlineData("", "1\n", "0 国际焦点\n1 军事焦点\n")]
        [InlineData("pivot 1\n", "2\n", "0 财经最新\n1 科技最新\n")]
        public void TappedGroupListsItsFeedsAndBackReturnsToTapItAgain(string swipe, string tap, string feeds)
        {
            // The last three screens are the feed list, MainPage after back, and the list after
            // the repeated tap; Selector ignores setting the same index, so the repeat works only
            // if the list's selection is cleared before it.
            string[] screens = Screens(swipe + tap + "back\n" + tap);

            Assert.Equal("BaiduRSS.Category.Category\nRSS\n分类\n" + feeds, screens[^3]);
            Assert.StartsWith("BaiduRSS.MainPage\n", screens[^2]);
            Assert.Equal(screens[^3], screens[^1]);
        }
    }

    // The news site's server on a free loopback port, with an empty feed beside the samples.
    public class FeedServerFixture
    {
        public FeedServerFixture()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            foreach (string feed in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/feeds")))
                File.Copy(feed, Path.Combine(dir, Path.GetFileName(feed)));
            // This channel has a title and no items, giving the empty feed for the second
            // MissingOrEmptyFeed case.
            File.WriteAllText(Path.Combine(dir, "socianews.xml"), "<rss version=\"2.0\"><channel><title>社会焦点</title></channel></rss>");
            TcpListener server = FeedServer.Program.Start(dir, 0);
            // Port 0 took a free port, which LocalEndpoint now holds; .NET's default web proxy
            // reads http_proxy and so sends its requests to the local server, which answers any
            // address from its files.
            Environment.SetEnvironmentVariable("http_proxy", "http://" + server.LocalEndpoint);
        }
    }

    public class FeedTests : IClassFixture<FeedServerFixture>
    {
        [Fact]
        public void FeedListsHeadlinesWithSummariesAndTapOpensTheLink()
        {
            string output = PhoneTests.Run("0\n0\n1\n");

            Assert.Contains("== BaiduRSS.Category.Details\nRSS\n"
                + "0 全国春耕备耕工作有序展开\n   各地农业部门组织农机下田，春耕备耕工作有序展开。新华网...\n"
                + "1 多地出台措施稳定物价\n   多地出台措施保障蔬菜供应，稳定市场物价。...\n", output);
            Assert.Contains("WebBrowserTask: http://news.example.cn/2012/0502/prices.html\n", output);
        }

        [Theory]
        [InlineData("1\n1\n", "MessageBox: 对不起，网络连接失败!\n")]
        [InlineData("0\n1\n", "MessageBox: 没有最新动向！\n")]
        public void MissingOrEmptyFeedShowsItsMessage(string taps, string message)
        {
            Assert.EndsWith(message + "== BaiduRSS.Category.Details\nRSS\n", PhoneTests.Run(taps));
        }
    }
}
