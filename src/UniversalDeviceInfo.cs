/*
 * Holds identity strings, screen dimensions, counts and a Guid for one device; only Tx carries
 * logic.
 */
using System;

namespace Belvitec.Library
{
    public class UniversalDeviceInfo
    {
        private int _tx = 0;

        public string DevId { get; set; }
        public string FwVer { get; set; }
        public string Prod { get; set; }
        public string PsNo { get; set; }
        public string CpNo { get; set; }
        public string Time { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public int MaxPts { get; set; }

        public int Rx { get; set; }

        public int Tx
        {
            set
            {
                // Writing Tx also sets FakeTx to one less, so 16 gives 15; FakeTx can still be set
                // directly and keeps that value until Tx is written again.
                _tx = value;
                FakeTx = _tx - 1;
            }
            get
            {
                return _tx;
            }
        }

        public int FakeTx { get; set; }

        public Guid Id { get; set; }

        public UniversalDeviceInfo() { }
    }
}
