/*
 * Takes one Logger through its whole life: entries go to an in-memory list readable by count, by
 * level or since a marker, and to a file with tab-separated fields. A file that can't be made is
 * reported as a Fatal entry while logging goes on, and a LogFeeder's entries land in the shared
 * LogManager.Instance under the feeder's name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belvitec.Library;
using Xunit;

namespace Belvitec.Library.Tests
{
    public class LoggerTests
    {
        private static List<string> Texts(List<LogItem> items)
        {
            return items.Select(i => i.Value).ToList();
        }

        [Fact]
        public void LoggedEntriesReachTheListTheQueriesAndTheFile()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Logger logger = new Logger(path);
            logger.Info("one");
            logger.Error("two");
            logger.Debug("three");
            logger.Flush();

            // Item1 holds entries oldest first; Item2 is a marker of how far was read, used by
            // GetLast and GetUpdates.
            var all = logger.Get(100);
            Assert.Equal(new List<string> { "one", "two", "three" }, Texts(all.Item1));

            Assert.Equal("three", logger.GetLast(null, LogLevel.Debug).Value);
            Assert.Equal("two", logger.GetLast(null, LogLevel.Error).Value);
            // Nothing newer than the marker, so no Debug entry is found.
            Assert.Null(logger.GetLast(all.Item2, LogLevel.Debug));

            Assert.Empty(logger.GetUpdates(all.Item2).Item1);
            logger.Warn("four");
            logger.Flush();
            // Only the entry logged after the marker comes back.
            Assert.Equal(new List<string> { "four" }, Texts(logger.GetUpdates(all.Item2).Item1));

            logger.CloseFile();
            string[] lines = File.ReadAllLines(path);
            File.Delete(path);
            Assert.Equal(4, lines.Length);
            // The second line is "two"; after its first field come an empty field, Trace, the
            // level and the text.
            Assert.Equal(new[] { "", "Trace", "Error", "two" }, lines[1].Split('\t').Skip(1));

            // The path lies below a file, so no writer can be made.
            logger.NewFile(Path.Combine(path, "missing", "log.txt"));
            logger.Info("five");
            logger.Flush();
            LogItem fatal = logger.GetLast(null, LogLevel.Fatal);
            Assert.StartsWith("Failed to create streamwriter", fatal.Value);
            Assert.Equal("five", logger.Get(100).Item1.Last().Value);

            LogFeeder feeder = new LogFeeder("Probe", LogMode.Trace);
            feeder.Info("from feeder");
            feeder.Flush();
            LogItem fed = LogManager.Instance.Get(100).Item1.Last();
            Assert.Equal("from feeder", fed.Value);
            Assert.Equal("Probe", fed.Source);
        }
    }
}
