/*
 * Checks the app's shared code without the phone's screens: RssManager turning an RSS string into
 * Rss items and answering text that is not XML with a message box, RssTextTrimmer reducing HTML to
 * one short line, and Gb2312Encoding decoding bytes. The message test sends ConsolePhone.Out to a
 * StringWriter to read what MessageBox.Show prints.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaiduRSS.App_Code;
using WindowsPhone;
using Xunit;

// The console phone and the app are one per process, as on the phone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BaiduRSS.Tests
{
    public class AppCodeTests
    {
        [Fact]
        public void RssManagerReadsItemFieldsWithOrWithoutCdata()
        {
            // The first item wraps every field in CDATA and has tags inside its description; the
            // second uses plain text with escaped entities and has no source or author.
            string feed = "<rss><channel><title><![CDATA[频道]]></title><item>"
                + "<title><![CDATA[春耕]]></title><link><![CDATA[http://news.example.cn/a.html]]></link>"
                + "<pubDate><![CDATA[2012-05-02T08:55:00.000Z]]></pubDate><source><![CDATA[新华网]]></source>"
                + "<author><![CDATA[记者]]></author><description><![CDATA[<b>国内</b>news<br/>新闻]]></description>"
                + "</item><item><title>城市 &amp; 乡村</title><link>http://news.example.cn/b.html</link>"
                + "<pubDate>2012-05-02T07:30:00.000Z</pubDate><description>&lt;p&gt;乡村&lt;/p&gt;</description>"
                + "</item></channel></rss>";

            List<Rss> items = new RssManager().Load(feed);

            Assert.Equal(2, items.Count);
            Assert.Equal("城市 & 乡村", items[1].Title);
            Assert.Equal("http://news.example.cn/b.html", items[1].Link);
            Assert.Null(items[1].Author);
            // The XML parser turns the escaped description into the text <p>乡村</p>, and the
            // expected value has that tag stripped, leaving 乡村.
            Assert.Equal("乡村", items[1].Description);
            Rss rss = items[0];
            Assert.Equal("春耕", rss.Title);
            Assert.Equal("http://news.example.cn/a.html", rss.Link);
            // The pubDate ends in Z, so comparing in UTC keeps the test independent of the
            // machine's time zone.
            Assert.Equal(new System.DateTime(2012, 5, 2, 8, 55, 0), rss.PubDate.ToUniversalTime());
            Assert.Equal("新华网", rss.Source);
            Assert.Equal("记者", rss.Author);
            Assert.Equal("国内新闻", rss.Description);
        }

        [Fact]
        public void RssManagerShowsAMessageForTextThatIsNotXml()
        {
            StringWriter screen = new StringWriter();
            ConsolePhone.Out = screen;

            Assert.Empty(new RssManager().Load("对不起"));
            Assert.Equal("MessageBox: 对不起，出现未知异常!\n", screen.ToString());
        }

        [Fact]
        public void RssTextTrimmerMakesOneShortLineOfPlainText()
        {
            RssTextTrimmer trimmer = new RssTextTrimmer();
            string words = string.Concat(Enumerable.Repeat("word ", 50));

            Assert.Equal("新闻 & 评论...", trimmer.Convert("<p>新闻\r\n &amp; 评论</p>", typeof(string), null, null));
            // Fifty copies of "word " make 250 characters; the expected text is the first 200,
            // forty copies, with the trailing space dropped and the ellipsis added.
            Assert.Equal(string.Join(" ", Enumerable.Repeat("word", 40)) + "...", trimmer.Convert(words, typeof(string), null, null));
            Assert.Null(trimmer.Convert("<br/>", typeof(string), null, null));
        }

        [Fact]
        public void Gb2312EncodingDecodesChineseText()
        {
            Assert.Equal("新闻", new Gb2312Encoding().GetString(new byte[] { 0xD0, 0xC2, 0xCE, 0xC5 }));
        }
    }
}
