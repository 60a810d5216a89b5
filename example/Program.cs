/*
 * Prints results from five library parts in a fixed order: a CRC-16 checksum, touch calibration
 * coefficients from four point pairs, a flash config byte array shown in hex and then decimal, log
 * entries read back both from the feeder and from its file, and two type names rebound by the
 * binder. Only the logging step depends on earlier setup, namely the file path put on LogManager
 * before the feeder logs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Belvitec.Library;

namespace Belvitec.Example
{
    /// <summary>
    /// Uses each job of the library once, as a caller would, and prints what comes back.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            byte[] bytes = Encoding.ASCII.GetBytes("123456789");
            // "X4" pads the checksum to four hex digits, so a small result such as 0x3D prints as
            // 003D.
            Console.WriteLine("CRC-16 of \"123456789\": 0x" + Crc16.ComputeChecksum(bytes).ToString("X4"));

            // Four touch samples and the screen points they should land on.
            List<List<int>> samples = new List<List<int>>
            {
                new List<int> { 100, 100 }, new List<int> { 900, 120 }, new List<int> { 110, 880 }, new List<int> { 910, 900 }
            };
            // Each reference pairs with the sample at the same index; the tests get null back for
            // only two pairs.
            List<List<int>> references = new List<List<int>>
            {
                new List<int> { 50, 40 }, new List<int> { 750, 40 }, new List<int> { 50, 440 }, new List<int> { 750, 440 }
            };
            List<double> coefficients = CalAlg.CalcCoefficients(samples, references);
            // Coefficients come back as x = Ax*m + Bx*n + Cx and y = Ay*m + By*n + Cy, the same
            // order the tests check; "0.####" keeps up to four decimals and drops trailing zeros.
            Console.WriteLine("Calibration Ax Bx Cx Ay By Cy: " + string.Join(" ", coefficients.ConvertAll(c => c.ToString("0.####"))));

            FlashConfigValue value = new FlashConfigValue(0);
            value.Mode = FlashConfigDataMode.Array;
            value.Disp = true;
            value.ParamValue = "0A FF 01";
            Console.WriteLine("Flash config array (hex): " + value.ParamValue);
            // Disp only changes how the stored bytes are shown; by the tests this line prints "010
            // 255 001".
            value.Disp = false;
            Console.WriteLine("Flash config array (decimal): " + value.ParamValue);

            string logPath = Path.Combine(Path.GetTempPath(), "belvitec-example.log");
            // File.Delete raises no error when the file is absent, so the first run goes through
            // too.
            File.Delete(logPath);
            LogManager.FilePath = logPath;
            LogFeeder log = new LogFeeder("Example", LogMode.Trace);
            log.Info("calibration done");
            log.Warn("touch noise high");
            log.Error("flash write failed");
            // As in the tests, entries are flushed before they are read back and the file is
            // closed before it is read.
            log.Flush();
            log.CloseFile();
            foreach (LogItem item in log.Get().Item1)
            {
                Console.WriteLine("Logged: " + item.Source + " " + item.Level + " " + item.Value);
            }
            Console.WriteLine("Log file:");
            Console.Write(File.ReadAllText(logPath));

            MergedAssembliesSearchBinder binder = new MergedAssembliesSearchBinder();
            // Main lives in the entry assembly, which references the library, so the binder can
            // find types here without the SetEntryAssembly call the tests need.
            Console.WriteLine("Bound: " + binder.BindToType("OldLib, Version=0.9.0.0", "Belvitec.Library.RecFrame"));
            Console.WriteLine("Bound: " + binder.BindToType("OldLib, Version=0.9.0.0",
                "System.Collections.Generic.List`1[[Belvitec.Library.RecHeader, OldLib, Version=0.9.0.0, Culture=neutral, PublicKeyToken=null]]"));
        }
    }
}
