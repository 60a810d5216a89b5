/*
 * Checks the CRC-16 against fixed results and the calibration solver against reference points
 * built by a known formula. Three point pairs must be solved exactly and four must be fitted to
 * the same six coefficients, while two pairs give null.
 */
using System.Collections.Generic;
using System.Text;
using Belvitec.Library;
using Xunit;

namespace Belvitec.Library.Tests
{
    public class ChecksumAndCalibrationTests
    {
        [Fact]
        public void Crc16GivesTheArcCheckValue()
        {
            Assert.Equal(0xBB3D, Crc16.ComputeChecksum(Encoding.ASCII.GetBytes("123456789")));
            // Empty input yields 0.
            Assert.Equal(0, Crc16.ComputeChecksum(new byte[0]));
        }

        /// <summary>
        /// Turns a flat x, y list into points; an odd count throws IndexOutOfRangeException at xy[i
        /// + 1].
        /// </summary>
        private static List<List<int>> Points(params int[] xy)
        {
            List<List<int>> points = new List<List<int>>();
            for (int i = 0; i < xy.Length; i += 2)
                points.Add(new List<int> { xy[i], xy[i + 1] });
            return points;
        }

        // Reference points made by x = 2m + n + 10, y = -m + 3n + 5.
        private static List<List<int>> Mapped(List<List<int>> samples)
        {
            List<List<int>> points = new List<List<int>>();
            foreach (List<int> p in samples)
                points.Add(new List<int> { 2 * p[0] + p[1] + 10, -p[0] + 3 * p[1] + 5 });
            return points;
        }

        [Fact]
        public void CalcCoefficientsSolvesThreePointsAndFitsFourOrMore()
        {
            // Order Ax Bx Cx Ay By Cy, read from Mapped's formula: x uses 2, 1, 10 and y uses -1,
            // 3, 5.
            double[] expected = { 2, 1, 10, -1, 3, 5 };
            List<List<int>> three = Points(10, 20, 300, 40, 50, 400);
            // Since Mapped is exactly affine, a fit over four points has no error and must give
            // the same values; (100, 100) maps to (310, 205).
            List<List<int>> four = Points(100, 100, 900, 100, 100, 900, 900, 900);

            List<double> exact = CalAlg.CalcCoefficients(three, Mapped(three));
            List<double> fitted = CalAlg.CalcCoefficients(four, Mapped(four));

            for (int i = 0; i < expected.Length; i++)
            {
                // The third argument compares to six decimal places.
                Assert.Equal(expected[i], exact[i], 6);
                Assert.Equal(expected[i], fitted[i], 6);
            }
            Assert.Null(CalAlg.CalcCoefficients(Points(1, 2, 3, 4), Points(1, 2, 3, 4)));
        }
    }
}
