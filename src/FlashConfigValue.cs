/*
 * Models one configuration parameter as two byte buffers, the current value and its default.
 * ParamValue and Default turn these buffers into text and back, with Mode, Size and Disp deciding
 * how. GetDefault and SetDefault copy one buffer into a fresh list for the other, and setting Size
 * pads or cuts both. A separate text field, Value, feeds Data and ValueType and is never derived
 * from the buffers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Belvitec.Library
{
    public enum FlashConfigDataMode
    {
        Integer = 1,
        Float = 2,      // 4 bytes
        String = 3,
        Array = 4       // n bytes
    }

    public class FlashConfigValue
    {
        private int index;
        private string name;
        private string description;
        private string data;
        private string original;
        private int size;
        private FlashConfigDataMode mode;

        /// <summary>
        /// When true, ParamValue and Default print and parse Integer and Array values in base 16;
        /// when false, in base 10.
        /// </summary>
        public Boolean Disp;
        private List<byte> _data, _default;

        public List<byte> RealData { get { return _data; } set { _data = value; } }
        public List<byte> DefaultData { get { return _default; } set { _default = value; } }

        /// <summary>
        /// Both text properties share the same two converters and differ only in which buffer they
        /// read or replace; if the setter throws while parsing, the buffer is left as it was.
        /// </summary>
        public string Default { get { return GetRealData(_default); } set { _default = UpdateRealData(value); } }
        public string ParamValue { get { return GetRealData(_data); } set { _data = UpdateRealData(value); } }

        public void ClrValues()
        {
            _data = new List<byte>();
        }


        /// <summary>
        /// Replaces _data with an element-by-element copy of _default, so later edits to one list
        /// do not show in the other.
        /// </summary>
        public void GetDefault()
        {
            _data = new List<byte>();
            foreach (var e in _default)
            {
                _data.Add(e);
            }
        }

        public void SetDefault()
        {
            _default = new List<byte>();
            foreach (var e in _data)
            {
                _default.Add(e);
            }
        }

        /// <summary>
        /// String mode returns "@" plus the ASCII text. Integer mode with Size 1, 2 or 4 reads one
        /// unsigned number in BitConverter's machine byte order, so on a little-endian machine Size
        /// 2 bytes 10 27 give "10000", or "2710" with Disp. Every other case, Float and Array
        /// included, goes to Helper.PrintBytes with a per-byte format and a space.
        /// </summary>
        private string GetRealData(List<byte> data)
        {
            if (mode == FlashConfigDataMode.String)
            {
                return "@"+Encoding.ASCII.GetString(data.ToArray());
            }
            else if (mode == FlashConfigDataMode.Integer)
            {
                try
                {
                    // An empty buffer gives "" before any conversion; a buffer shorter than Size
                    // makes BitConverter throw, and the catch turns that into "" too.
                    if (data.Count == 0)
                        return "";
                    else if (size == 1)
                        return data[0].ToString((Disp == true) ? "X" : "D");
                    else if (size == 2)
                        return BitConverter.ToUInt16(data.ToArray(), 0).ToString((Disp == true) ? "X" : "D");
                    else if (size == 4)
                        return BitConverter.ToUInt32(data.ToArray(), 0).ToString((Disp == true) ? "X" : "D");
                    else
                        return Helper.PrintBytes(data, (Disp == true) ? "X2" : "D3", ' ');
                }
                catch { return ""; }
            }
            else
            {
                return Helper.PrintBytes(data, (Disp == true) ? "X2" : "D3", ' ');
            }
        }

        /// <summary>
        /// Builds a new list rather than editing the current one, and parse exceptions reach the
        /// property setter; a mode outside the four named ones yields an empty list.
        /// </summary>
        private List<byte> UpdateRealData(string value)
        {
            List<byte> tmp = new List<byte>();

            if (mode == FlashConfigDataMode.String)
            {
                tmp = Encoding.ASCII.GetBytes(value.TrimStart('@')).ToList();
            }
            else if (mode == FlashConfigDataMode.Array)
            {
                // Tokens are split on single spaces and each must fit in a byte: in decimal, "1
                // 255" gives 01 FF, while "256" or the empty token from two adjacent spaces
                // throws. Size is not applied here.
                var ary = value.Split(' ');
                foreach (var e in ary)
                {
                    tmp.Add(Convert.ToByte(e, (Disp == true) ? 16 : 10));
                }
            }
            else if (mode == FlashConfigDataMode.Integer)
            {
                // The text is parsed as a signed 32-bit number in the base Disp picks for display,
                // then padded with zeros or cut to Size bytes. With Size 2, "300" gives 2C 01, and
                // 70000 keeps only its low two bytes.
                tmp = BitConverter.GetBytes(Convert.ToInt32(value, (Disp == true) ? 16 : 10)).ToList();

                while (this.size > tmp.Count)
                    tmp.Add(0);

                if (this.size < tmp.Count)
                    tmp.RemoveRange(this.size, tmp.Count - this.size);
            }
            else if (mode == FlashConfigDataMode.Float)
            {
                // Parsed with the current culture; always 4 bytes whatever Size is.
                tmp = BitConverter.GetBytes(Convert.ToSingle(value)).ToList();
            }

            return tmp;
        }

        public int Index { get { return index; } set { index = value; } }
        public string Name { get { return name; } set { name = value; } }
        public string Description { get { return description; } set { description = value; } }
        /// <summary>
        /// Pads _data and _default with zero bytes or cuts them to the new length, so going from 4
        /// to 2 drops bytes 2 and 3; a negative value makes RemoveRange throw.
        /// </summary>
        public int Size
        {
            get
            {
                return size;
            }

            set
            {
                size = value;

                if (size > _data.Count)
                {
                    while (_data.Count < size)
                        _data.Add(0);
                }
                else
                {
                    _data.RemoveRange(size, _data.Count - size);
                }

                if (size > _default.Count)
                {
                    while (_default.Count < size)
                        _default.Add(0);
                }
                else
                {
                    _default.RemoveRange(size, _default.Count - size);
                }
            }
        }
        public FlashConfigDataMode Mode { get { return mode; } set { mode = value; } }
        /// <summary>
        /// Reads the text field, not the byte buffers; Value must be set first, because the
        /// parameterless constructor leaves it null.
        /// </summary>
        public Type ValueType
        {
            get
            {
                if (data.StartsWith("@"))
                    return typeof(string);
                else
                    return typeof(int);
            }
        }
        public string Value { get { return data; } set { data = value; } }
        public bool Hidden { get; set; }

        public object Data()
        {
            if (data.Length < 1)
                return 0;
            else if (data.StartsWith("0x"))
                return Convert.ToInt32(data, 16);
            else if (data.StartsWith("0b"))
                return Convert.ToInt32(data.Substring(2), 2);
            else if (data.StartsWith("@"))  // @ = literal string
                return data.TrimStart('@');
            else
                return Convert.ToInt32(data);
        }

        /// <summary>
        /// Both buffers start as a single zero byte, but mode and size stay 0; mode 0 is not a
        /// named FlashConfigDataMode, so text writes produce an empty list until Mode is set.
        /// </summary>
        public FlashConfigValue()
        {
            // new config value with empty data
            _data = new List<byte>();
            _data.Add(0);

            _default = new List<byte>();
            _default.Add(0);

            Hidden = false;
        }

        /// <summary>
        /// Integer mode with Size 1, yet _default is left empty, so Default reads "" until a
        /// default is written or Size is set again, which pads it to one zero byte.
        /// </summary>
        public FlashConfigValue(int idx)
        {
            // new config value with empty data
            this.index = idx;
            this.name = "Var " + idx.ToString();
            this.data = "";
            this.original = "";
            this.description = "{Unset}";
            this.size = 1;
            this.mode = FlashConfigDataMode.Integer;
            _data = new List<byte>();
            _data.Add(0);

            _default = new List<byte>();

            Hidden = false;
        }
    }
}
