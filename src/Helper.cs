using System.Collections.Generic;
using System.Linq;

namespace Belvitec.Library
{
    static class Helper
    {
        /// <summary>
        /// Formats each byte with format and joins them with separator, with nothing before the
        /// first or after the last, so the text splits back on separator into one token a byte.
        /// </summary>
        public static string PrintBytes(List<byte> data, string format, char separator)
        {
            return string.Join(separator.ToString(), data.Select(b => b.ToString(format)));
        }
    }
}
