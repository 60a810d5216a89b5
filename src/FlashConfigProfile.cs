/*
 * Groups FlashConfigValue entries in Values and Recipe under a new random Guid Key and a UTC
 * creation Timestamp. Both lists start empty.
 */
using System;
using System.Collections.Generic;

namespace Belvitec.Library
{
    public class FlashConfigProfile
    {
        public Guid Key { get; set; }
        public DateTime Timestamp { get; set; }
        public List<FlashConfigValue> Values { get; set; }
        public List<FlashConfigValue> Recipe { get; set; }

        public FlashConfigProfile()
        {
            this.Key = Guid.NewGuid();
            this.Timestamp = DateTime.UtcNow;
            this.Values = new List<FlashConfigValue>();
            this.Recipe = new List<FlashConfigValue>();
        }
    }
}
