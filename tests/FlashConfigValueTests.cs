/*
 * Checks how FlashConfigValue turns text into stored bytes and back. Size, Mode and Disp decide
 * how ParamValue is parsed and shown, so each test sets them before writing text. Default keeps a
 * second byte list that is copied to and from the value, and Data reads the Value text as an int
 * or a string by its prefix.
 */
using System.Collections.Generic;
using Belvitec.Library;
using Xunit;

namespace Belvitec.Library.Tests
{
    public class FlashConfigValueTests
    {
        [Fact]
        public void IntegerIsStoredLittleEndianAndShownInTheBaseDispPicks()
        {
            FlashConfigValue value = new FlashConfigValue(0);
            value.Size = 2;
            value.ParamValue = "300";

            // 300 is 0x012C, stored low byte first in the two bytes Size gives.
            Assert.Equal(new List<byte> { 0x2C, 0x01 }, value.RealData);
            Assert.Equal("300", value.ParamValue);
            value.Disp = true;
            // With Disp set the integer shows as hex with no prefix, and hex text written next is
            // parsed the same way.
            Assert.Equal("12C", value.ParamValue);
            value.ParamValue = "12C";
            Assert.Equal(new List<byte> { 0x2C, 0x01 }, value.RealData);

            value.Size = 3;
            // Growing Size pads with a zero byte, and the value now shows as a spaced byte list.
            Assert.Equal("2C 01 00", value.ParamValue);
        }

        /// <summary>
        /// Mode and Disp are set before ParamValue because the text is read under the mode and base
        /// in force.
        /// </summary>
        private static FlashConfigValue HexArray(string text)
        {
            FlashConfigValue value = new FlashConfigValue(0);
            value.Mode = FlashConfigDataMode.Array;
            value.Disp = true;
            value.ParamValue = text;
            return value;
        }

        [Fact]
        public void ArrayRoundTripsInHexAndDecimal()
        {
            FlashConfigValue value = HexArray("0A FF 01");
            Assert.Equal("0A FF 01", value.ParamValue);

            value.Disp = false;
            // Decimal bytes show as three digits each, so 10 becomes "010".
            Assert.Equal("010 255 001", value.ParamValue);
            // Unpadded decimal tokens are accepted and give one byte each.
            value.ParamValue = "7 200";
            Assert.Equal(new List<byte> { 7, 200 }, value.RealData);
        }

        [Fact]
        public void DefaultsAreCopiedBothWaysAndSizePadsBothLists()
        {
            FlashConfigValue value = HexArray("01 02");
            // SetDefault copies the bytes into Default, so ClrValues can empty RealData while
            // Default keeps "01 02".
            value.SetDefault();
            value.ClrValues();
            Assert.Empty(value.RealData);

            value.GetDefault();
            Assert.Equal("01 02", value.ParamValue);
            Assert.Equal("01 02", value.Default);

            // Growing Size pads the value and the default with zero bytes alike.
            value.Size = 4;
            Assert.Equal("01 02 00 00", value.ParamValue);
            Assert.Equal("01 02 00 00", value.Default);
        }

        [Fact]
        public void DataReadsEachKindOfValue()
        {
            FlashConfigValue value = new FlashConfigValue(0);
            Assert.Equal(0, value.Data());

            // "0x" marks hex, "0b" binary, and plain digits decimal; all give an int.
            value.Value = "0x1F";
            Assert.Equal(31, value.Data());
            value.Value = "0b101";
            Assert.Equal(5, value.Data());
            value.Value = "42";
            Assert.Equal(42, value.Data());
            Assert.Equal(typeof(int), value.ValueType);

            // "@" marks a string, and the prefix is dropped from the result.
            value.Value = "@abc";
            Assert.Equal("abc", value.Data());
            Assert.Equal(typeof(string), value.ValueType);
        }
    }
}
