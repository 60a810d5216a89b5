/*
 * Serializable struct carrying a byte payload with type, mode, info and hash fields.
 */
using System;

namespace Belvitec.Library
{
    [Serializable()]
    public struct SaveDataFile
    {
        public int Type;
        public int Mode;
        public string Info;
        public string Hash;
        public byte[] Data;
    }
}
