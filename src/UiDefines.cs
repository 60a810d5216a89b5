/*
 * Plain data types passed between processing code and the user interface: RCP enums, UI updates
 * and messages, chart series and log entries, most stamped with the current time as HH:mm:ss:ffff
 * (to ten-thousandths of a second) when no time is passed in.
 */
using System;
using System.Collections.Generic;

namespace Belvitec.Library
{
    public class RcpDefines
    {
        public enum RcpType
        {
            RCP0 = 0,
            RCP1 = 1,
            IIRC = 2
        }
        /// <summary>
        /// Numbering starts at 1, so a default RcpMode value of 0 matches no named member.
        /// </summary>
        public enum RcpMode
        {
            Normal = 1, Glove = 2, Rain = 3, Test = 4
        }

    }

    public class UiUpdate
    {
        public UiType Type;
        public string Time;
        public string Text;
        public int Value;
        public int Option;

        /// <summary>
        /// Every public constructor funnels into the five-argument Constructor below, which fills
        /// unset text with an empty string, unset value and option with 0, and the type with
        /// UiType.Default.
        /// </summary>
        public UiUpdate(string s) { Constructor(s, DateTime.Now.ToString("HH:mm:ss:ffff")); }
        public UiUpdate(int v) { Constructor(v, DateTime.Now.ToString("HH:mm:ss:ffff")); }
        public UiUpdate(string s, string t) { Constructor(s, t); }
        public UiUpdate(int v, string t) { Constructor(v, t); }
        public UiUpdate(int v, int o) { Constructor(v, o, DateTime.Now.ToString("HH:mm:ss:ffff")); }
        public UiUpdate(UiType c, int o) { Constructor(c, "", DateTime.Now.ToString("HH:mm:ss:ffff"), 0, o);  }

        private void Constructor(string s, string t) { Constructor(UiType.Default, s, t, 0, 0); }
        private void Constructor(int v, string t) { Constructor(UiType.Default, "", t, v, 0); }
        private void Constructor(int v, int o, string t) { Constructor(UiType.Default, "", t, v, o); }
        private void Constructor(UiType c, string s, string t, int v, int o)
        {
            Type = c;
            Time = t;
            Text = s;
            Value = v;
            Option = o;
        }

    }

    public struct UiMessage
    {
        public UiType type;
        public string time;
        public string text;
        public int value;
        public int level;

        /// <summary>
        /// The first string becomes time and the second becomes text, the reverse of what the
        /// single-string constructor below does with its string.
        /// </summary>
        public UiMessage(string s, string t, UiType x = UiType.Default, int l = 0)
        {
            type = x;
            time = s;
            text = t;
            value = 0;
            level = l;
        }
        /// <summary>
        /// A call with no arguments uses the struct's built-in default instead of this constructor,
        /// leaving time and text null.
        /// </summary>
        public UiMessage(string s = "", UiType t = UiType.Default, int l = 0)
        {
            type = t;
            time = DateTime.Now.ToString("HH:mm:ss:ffff");
            text = s;
            value = 0;
            level = l;
        }
        public UiMessage(int v = 0, UiType t = UiType.Default, int l = 0)
        {
            type = t;
            time = DateTime.Now.ToString("HH:mm:ss:ffff");
            text = "";
            value = v;
            level = l;
        }

    }

    [Serializable]
    public class ChartData
    {
        public List<double> Data { get; set; }
        public int Max { get; set; }
        public int Min { get; set; }
        public SortedDictionary<int, int> Time { get; set; }
    }

    public struct LogItems
    {
        public string time;
        public string text;
        public LogLevels level;
        public bool always;

        /// <summary>
        /// As with UiMessage, a call with no arguments skips this constructor, so time and text
        /// stay null, level is 0 and always is false.
        /// </summary>
        public LogItems(string s = "", LogLevels l = LogLevels.Info, bool a = false)
        {
            time = DateTime.Now.ToString("HH:mm:ss:ffff");
            text = s;
            level = l;
            always = a;
        }

    }

}
