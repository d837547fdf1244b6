using System;
using System.Text;

namespace CCDASpaceRing {
    static class Helper {
        public static readonly char[] 空格 = { ' ' };
        public static readonly char[] 回车 = { '\r', '\n' };
        public static readonly char[] 逗号 = { ',' };
        // Every game file is read and written in GBK.
        public static readonly Encoding GBK = Encoding.GetEncoding(936);

        // The text after the first start up to the next end; "" when either is not there.
        public static string CutString(string s, string start, string end) {
            int from = s.IndexOf(start, StringComparison.Ordinal);
            if (from < 0) {
                return "";
            }
            from += start.Length;
            int to = s.IndexOf(end, from, StringComparison.Ordinal);
            if (to < 0) {
                return "";
            }
            return s.Substring(from, to - from);
        }

        // All after the first start; "" when it is not there.
        public static string CutString(string s, string start) {
            int from = s.IndexOf(start, StringComparison.Ordinal);
            if (from < 0) {
                return "";
            }
            return s.Substring(from + start.Length);
        }
    }
}
