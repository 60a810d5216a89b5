/*
 * Event argument classes that record DateTime.Now when they are built and expose their payload
 * along with a timestamp string, plus serializable containers for recorded frames and for named
 * fields inside a firmware configuration byte buffer. In FwConfigParams, Add registers each name
 * with its offset, size and length, and Set supplies the buffer that GetValue and SetValue read
 * and write.
 */
using System;
using System.Collections.Generic;

namespace Belvitec.Library
{
    public class StringDataEventArgs : EventArgs
    {
        private DateTime time;
        private string data = "";
        /// <summary>
        /// The time is taken when the arguments are built, not when a handler reads them.
        /// </summary>
        public StringDataEventArgs(string d)
        {
            time = DateTime.Now;
            data = d;
        }
        public string Data { get { return data; } }
        public DateTime Time { get { return time; } }
        public string Timestamp { get { return time.ToString("HH:mm:ss:ffff"); } }
    }

    public class CustomTouchEventArgs : EventArgs
    {
        public TouchStatus State;
        public int X;
        public int Y;
        public int Idx;

        /// <summary>
        /// The index comes before the coordinates in the parameter list.
        /// </summary>
        public CustomTouchEventArgs(TouchStatus s,int index, int x, int y)
        {
            State = s;
            X = x;
            Y = y;
            Idx = index;
        }

    }

    [Serializable]
    public class UartEventArgs : EventArgs
    {
        private DateTime time;
        private byte[] data = new byte[] { };

        /// <summary>
        /// The array reference is kept as passed, so later changes made by the caller show through
        /// Data.
        /// </summary>
        public UartEventArgs(byte[] d)
        {
            time = DateTime.Now;
            data = d;
        }
        public byte[] Data { get { return data; } }
        public DateTime Time { get { return time; } }
        public string Timestamp { get { return time.ToString("HH:mm:ss:ffff"); } }
    }

    [Serializable]
    public class ByteDataEventArgs : EventArgs
    {
        private DateTime time;
        private List<byte> data = new List<byte>() { };

        public ByteDataEventArgs(List<byte> d)
        {
            time = DateTime.Now;
            data = d;
        }
        public List<byte> Data { get { return data; } }
        public DateTime Time { get { return time; } }
        public string Timestamp { get { return time.ToString("HH:mm:ss:ffff"); } }
    }

    [Serializable]
    public class Recording
    {
        public RecHeader Header = new RecHeader();
        public List<RecFrame> Data = new List<RecFrame>();

        /// <summary>
        /// Tx and Rx are copied from Header when the frame is added, so Header must be filled
        /// first; this overload leaves Mode at 0.
        /// </summary>
        public void AddFrame(List<int> f)
        {
            RecFrame tmp = new RecFrame(f);
            tmp.Tx = Header.Tx;
            tmp.Rx = Header.Rx;
            Data.Add(tmp);
        }

        public void AddFrame(List<int> f, int mode)
        {
            RecFrame tmp = new RecFrame(f);
            tmp.Tx = Header.Tx;
            tmp.Rx = Header.Rx;
            tmp.Mode = mode;
            Data.Add(tmp);
        }

        public List<int> GetData(int v)
        {
            return Data[v].Data;
        }

    }

    [Serializable]
    public class RecHeader
    {
        public string FwVer;
        public int Tx;
        public int Rx;
    }
    [Serializable]
    public class RecFrame
    {
        public int Tx;
        public int Rx;
        public int Mode;
        public List<int> Data;
        public RecFrame(List<int> f)
        {
            Data = f;
        }
    }

    [Serializable]
    public class FwConfigParams
    {
        private Dictionary<string, Tuple<int, int, int>> Params = new Dictionary<string, Tuple<int, int, int>>();
        private List<byte> Data = new List<byte>();

        public List<byte> GetData() { return Data; }

        /// <summary>
        /// Each of these getters returns -1 for a name that was never registered.
        /// </summary>
        public int GetIndex(string name) { if (Params.ContainsKey(name)) return Params[name].Item1; return -1; }
        public int GetSize(string name) { if (Params.ContainsKey(name)) return Params[name].Item2; return -1; }
        public int GetMult(string name) { if (Params.ContainsKey(name)) return Params[name].Item3; return -1; }
        /// <summary>
        /// The slice length is the third registered value, not the size: after Add("p", 4, 2, 6),
        /// GetValue returns Data[4] through Data[9]. A range past the end of the buffer makes
        /// GetRange throw.
        /// </summary>
        public List<byte> GetValue(string name)
        {
            if(Params.ContainsKey(name))
                return Data.GetRange(Params[name].Item1, Params[name].Item3);
            return null;
        }
        /// <summary>
        /// Returns 0 on success, 1 for an unknown name and 2 when data is shorter than the
        /// registered length. In that last case the bytes already copied stay written: with length
        /// 6 and only 4 bytes given, offsets 0 to 3 change before 2 is returned.
        /// </summary>
        public int SetValue(string name,List<byte> data)
        {
            if (Params.ContainsKey(name))
            {
                for (int i = 0; i < Params[name].Item3; i++)
                {
                    if (i >= data.Count)
                        return 2;
                    Data[i + Params[name].Item1] = data[i];
                }
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Dictionary.Add throws on a name that is already registered.
        /// </summary>
        public void Add(string name, int idx, int sz, int tot) { Params.Add(name, new Tuple<int, int, int>(idx, sz, tot)); }

        public void Set(List<byte> dat) { Data = dat; }

        public List<string> Get() { return new List<string>(Params.Keys); }
    }

}
