/*
 * Checks that a Recording keeps a copy of its header with each frame, and that FwConfigParams
 * writes and reads a named field at its place in the data. SetValue returns 0 on success, 1 for an
 * unknown name and 2 for a wrong byte count.
 */
using System.Collections.Generic;
using Belvitec.Library;
using Xunit;

namespace Belvitec.Library.Tests
{
    public class RecordingAndParamsTests
    {
        [Fact]
        public void AddFrameCopiesTheHeaderAtTheTimeOfAdding()
        {
            Recording recording = new Recording();
            recording.Header.Tx = 16;
            recording.Header.Rx = 9;
            recording.AddFrame(new List<int> { 1, 2, 3 });
            // The stored frame keeps Tx 16, so AddFrame copied the header rather than keeping a
            // reference to it.
            recording.Header.Tx = 20;

            Assert.Equal(16, recording.Data[0].Tx);
            Assert.Equal(9, recording.Data[0].Rx);
            Assert.Equal(new List<int> { 1, 2, 3 }, recording.GetData(0));
        }

        [Fact]
        public void SetValueAndGetValueUseTheFieldsIndexAndByteCount()
        {
            FwConfigParams parameters = new FwConfigParams();
            parameters.Set(new List<byte> { 0, 0, 0, 0, 0 });
            // The gain field covers bytes 1 and 2 of the five-byte data, as the GetData check
            // below shows.
            parameters.Add("gain", 1, 1, 2);

            Assert.Equal(0, parameters.SetValue("gain", new List<byte> { 7, 8 }));
            Assert.Equal(new List<byte> { 7, 8 }, parameters.GetValue("gain"));
            Assert.Equal(new List<byte> { 0, 7, 8, 0, 0 }, parameters.GetData());

            Assert.Equal(1, parameters.SetValue("offset", new List<byte> { 1 }));
            // One byte for a two-byte field is refused with code 2.
            Assert.Equal(2, parameters.SetValue("gain", new List<byte> { 9 }));
        }
    }
}
