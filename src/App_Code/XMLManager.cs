/*
 * Reads a text file packaged in the BaiduRSS assembly under xml/ and returns its whole contents as
 * one string; the pages call it with FocusNews.xml or NewNews.xml.
 */
using System;
using System.Windows;
using System.IO;
using System.Windows.Resources;

namespace BaiduRSS.App_Code
{
    public class XMLManager
    {
        public static string LoadXML(string fileName)
        {
            string xml = string.Empty;
            //获得文件地址
            string strUri = string.Format("/BaiduRSS;component/xml/{0}", fileName);
            StreamResourceInfo result = System.Windows.Application.GetResourceStream(new Uri(strUri, UriKind.Relative));
            using (StreamReader sr = new StreamReader(result.Stream))
            {
                xml = sr.ReadToEnd();
            }
            return xml;
        }
    }
}
