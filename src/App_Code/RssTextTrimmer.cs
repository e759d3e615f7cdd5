/*
 * A one-way binding converter that strips tag-like markup and line breaks, decodes HTML entities,
 * and shortens the text to at most 200 characters before adding "...".
 */
using System;
using System.Windows.Data;
using System.Net;
using System.Text.RegularExpressions;
using System.Globalization;

namespace BaiduRSS.App_Code
{
    public class RssTextTrimmer : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return null;
            const int maxLength = 200;
            int htmlLength = 0;
            string PureText = "";

            PureText = Regex.Replace(value.ToString(), @"<[^>]+>", string.Empty);
            PureText = PureText.Replace("\r", "").Replace("\n", "");
            PureText = HttpUtility.HtmlDecode(PureText);

            htmlLength = PureText.Length;

            // Text that is empty after cleanup gives null rather than a bare "...", while short
            // text still gets "..." appended.
            if (htmlLength == 0) return null;
            if (htmlLength >= maxLength)
            {
                PureText = PureText.Substring(0, maxLength);
                int lastSpace = PureText.LastIndexOf(" ");
                // Text of 200 or more characters is cut at its last space; for example, a
                // 250-character string whose last space within the first 200 is at index 180
                // becomes 180 characters plus "...". Text with no space there, such as unspaced
                // Chinese, keeps all 200.
                if (lastSpace > 0)
                    PureText = PureText.Substring(0, lastSpace);
            }

            PureText += "...";

            return PureText;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
