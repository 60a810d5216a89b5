/*
 * Collects log entries from any thread into a concurrent queue. When Flush runs, it moves them,
 * under one static lock, into an optional text file and into an in-memory list that is kept newest
 * first and capped at 4096 entries. Get, GetUpdates and GetLast read that list and hand back a
 * node that serves as the cursor for the next call. LogFeeder stamps a source name on each entry
 * and forwards it to the single Logger that LogManager creates on first access. Entries reach
 * neither the file nor the list until Flush, or a direct Add(LogItem), runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace Belvitec.Library
{
    public class Logger
    {
        private ConcurrentQueue<LogItem> Queue;
        /// <summary>
        /// Static, so every Logger instance shares this one lock around the writer and the list.
        /// </summary>
        private static object sema = new object();
        /// <summary>
        /// Newest entry at First, oldest at Last.
        /// </summary>
        private LinkedList<LogItem> Log;
        private StreamWriter sw = null;
        /// <summary>
        /// Reopened by SessionFile; it stays null with the parameterless constructor, and
        /// SessionFile then does nothing.
        /// </summary>
        private string SessionPath;

        public Logger()
        {
            this.Log = new LinkedList<LogItem>();
            Queue = new ConcurrentQueue<LogItem>();
        }

        public Logger(string path)
        {
            this.Log = new LinkedList<LogItem>();
            Queue = new ConcurrentQueue<LogItem>();

            if (!string.IsNullOrWhiteSpace(path))
            {
                SessionPath = path;

                if (File.Exists(path))
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(path);

                    // A file over 32768 bytes is overwritten rather than appended to, so a
                    // 40000-byte log starts empty while a 20000-byte one keeps growing; errors
                    // opening it are not caught here.
                    if (fi.Length > 128 * 256)
                    {
                        sw = new StreamWriter(path, false);
                    }
                    else
                        sw = new StreamWriter(path, true);
                }
                else
                    sw = new StreamWriter(path, true);
            }
        }

        public void SessionFile()
        {
            NewFile(SessionPath);
        }

        public void CloseFile()
        {
            // Flush, Close and setting sw to null all run under the lock, so no writer is mid-line
            // and Add skips file output from then on.
            lock (sema)
            {
                if (sw != null)
                {
                    sw.Flush();
                    sw.Close();
                    sw = null;
                }
            }
        }

        /// <summary>
        /// A blank path leaves the current writer in place. Otherwise the old writer is flushed and
        /// closed and the new path is opened for appending. The inner lock on the same object is
        /// re-entrant and does not block.
        /// </summary>
        public void NewFile(string path)
        {
            lock (sema)
            {
                if (!string.IsNullOrWhiteSpace(path))
                {
                    if (sw != null)
                    {
                        sw.Flush();
                        lock (sema)
                        {
                            sw.Close();
                        }
                    }

                    try
                    {
                        sw = new StreamWriter(path, true);
                    }
                    catch
                    {
                        // A failure to open the file is queued as a Fatal entry, and the logger
                        // goes on without a file, as after CloseFile.
                        sw = null;
                        this.Fatal("Failed to create streamwriter with path: " + path);
                    }
                }
            }
        }

        /// <summary>
        /// Items built with LogItem(level, text) keep Mode at its default 0, which is
        /// LogMode.Trace, and Source null.
        /// </summary>
        public void Critical(string str) { Enqueue(new LogItem(LogLevel.Critical, str)); }
        public void Debug(string str) { Enqueue(new LogItem(LogLevel.Debug, str)); }
        public void Error(string str) { Enqueue(new LogItem(LogLevel.Error, str)); }
        public void Fatal(string str) { Enqueue(new LogItem(LogLevel.Fatal, str)); }
        public void Trace(string str) { Enqueue(new LogItem(LogLevel.Trace, str)); }
        public void Warn(string str) { Enqueue(new LogItem(LogLevel.Warning, str)); }
        public void Data(string str) { Enqueue(new LogItem(LogLevel.Data, str)); }
        public void Capture(string str) { Enqueue(new LogItem(LogMode.Capture, LogLevel.Data, str)); }
        public void Info(string str) { Enqueue(new LogItem(LogLevel.Info, str)); }

        /// <summary>
        /// Message mode lets Get and GetUpdates return this entry at any level while HasChat is
        /// true.
        /// </summary>
        public void Chat(string src, string str) { Enqueue(new LogItem(LogMode.Message, LogLevel.Info, src, str)); }

        /// <summary>
        /// Unlike Add(LogItem), these two overloads only enqueue, so the entry appears at the next
        /// Flush.
        /// </summary>
        public void Add(string str) { Enqueue(new LogItem(str)); }
        public void Add(LogLevel lvl, string str) { Enqueue(new LogItem(lvl, str)); }

        public void Enqueue(LogItem log)
        {
            Queue.Enqueue(log);
        }

        /// <summary>
        /// Drains in FIFO order, so each Add places the newer entry in front of the older one;
        /// items enqueued during the drain may be picked up too. Errors while flushing the writer
        /// are swallowed.
        /// </summary>
        public void Flush()
        {
            while (Queue.TryDequeue(out LogItem item))
            {
                Add(item);
            }

            try
            {
                if (this.sw != null)
                {
                    lock (Logger.sema)
                    {
                        this.sw.Flush();
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Writes at once, bypassing the queue. Local time, source, mode, level and text are
        /// separated by tabs, and each line break in the text is followed by five tabs so
        /// continuation lines sit under the text column. A failed write, such as one with a null
        /// Value, emits a fixed error line instead, and the entry is still added to the list.
        /// </summary>
        public void Add(LogItem log)
        {
            lock (Logger.sema)
            {
                if (this.sw != null)
                {
                    try
                    {
                        sw.WriteLine(log.Time.ToString("yy/MM/dd HH:mm:ss:ffff") + "\t" + log.Source + "\t" + log.Mode.ToString() + "\t" + log.Level.ToString() + "\t" + log.Value.Replace(Environment.NewLine, Environment.NewLine + "\t\t\t\t\t"));
                    }
                    catch
                    {
                        sw.WriteLine("Logger error.");
                    }
                }

                // Trimming before the insert keeps the list at 4096 entries at most: a full list
                // drops its oldest entry and then gains the new one.
                while (this.Log.Count > 4095)
                {
                    this.Log.RemoveLast();
                }

                this.Log.AddFirst(log);
            }
        }

        /// <summary>
        /// Walks from the newest entry toward the older ones, stopping just before limit; a null
        /// limit stops before the oldest entry.
        /// </summary>
        public LogItem GetLast(LinkedListNode<LogItem> limit, LogLevel level = LogLevel.All)
        {
            // The level test is equality, not the <= filter used by Get, so the default All
            // matches only entries logged with level All.
            lock (Logger.sema)
            {
                LinkedListNode<LogItem> node = Log.First;

                if (node == null)
                    return null;

                if (limit == null)
                    limit = Log.Last;

                while (node != null && node != limit)
                {
                    if (node.Value.Level == level)
                        return node.Value;

                    node = node.Next;
                }
            }

            return null;
        }

        /// <summary>
        /// The node is the cursor from an earlier call, and the walk runs from it toward newer
        /// entries without returning the cursor itself. A null cursor starts at the oldest entry,
        /// which is then skipped. Results come oldest first, and the returned node is the newest
        /// entry, ready to pass back next time.
        /// </summary>
        public Tuple<List<LogItem>, LinkedListNode<LogItem>> GetUpdates(LinkedListNode<LogItem> node, LogLevel level = LogLevel.All, bool HasChat=true)
        {
            lock (Logger.sema)
            {
                List<LogItem> td = new List<LogItem>();

                if (node == null)
                    node = Log.Last;

                if (node == null)
                    return Tuple.Create(td, node);

                while (node.Previous != null)
                {
                    node = node.Previous;

                    // With HasChat, Message entries always pass, and a level of UsbData selects
                    // only UsbData entries. Otherwise an entry passes when its level is at most
                    // the one given, so Warning admits Fatal, Critical, Error and Warning.
                    if (HasChat && node.Value.Mode == LogMode.Message)
                        td.Add(node.Value);
                    else if (HasChat && level == LogLevel.UsbData)
                    {
                        if (node.Value.Level == LogLevel.UsbData)
                            td.Add(node.Value);
                    }
                    else if (node.Value.Level <= level)
                        td.Add(node.Value);
                }

                return Tuple.Create(td, node);
            }
        }

        /// <summary>
        /// Starts from the oldest entry, which is added unfiltered, then walks toward newer ones
        /// until the list holds more than num entries. This returns up to num + 1 entries, 101 by
        /// default, plus the last node visited for GetUpdates.
        /// </summary>
        public Tuple<List<LogItem>, LinkedListNode<LogItem>> Get(int num = 100, LogLevel level = LogLevel.All, bool HasChat = true)
        {
            lock (Logger.sema)
            {
                List<LogItem> td = new List<LogItem>();
                LinkedListNode<LogItem> node = Log.Last;

                if (node != null)
                {
                    td.Add(node.Value);

                    while (node.Previous != null)
                    {
                        if (td.Count > num)
                            break;

                        node = node.Previous;

                        if (HasChat && node.Value.Mode == LogMode.Message)
                            td.Add(node.Value);
                        else if (HasChat && level == LogLevel.UsbData)
                        {
                            if (node.Value.Level == LogLevel.UsbData)
                                td.Add(node.Value);
                        }
                        else if (node.Value.Level <= level)
                            td.Add(node.Value);
                    }
                }

                return Tuple.Create(td, node);
            }
        }

        /// <summary>
        /// Logs the message at Critical and the full ToString text, stack trace included, at Info.
        /// </summary>
        public void Exception(Exception e)
        {
            Critical("Exception: " + e.Message);
            Info(e.ToString());
        }
    }

    /// <summary>
    /// Tags each entry it creates with Source before queuing it on the shared Logger, and passes
    /// reads, flushes and file changes straight through.
    /// </summary>
    public class LogFeeder
    {
        private Logger logger;
        public string Source;
        public LogMode Mode;

        public LogFeeder(string s, LogMode m)
        {
            this.Source = s;
            this.Mode = m;

            // Bound here, so LogManager.FilePath must be set before the first feeder or the first
            // Instance access if a file is to be opened.
            logger = LogManager.Instance;
        }

        public void Flush()
        {
            logger.Flush();
        }

        public Tuple<List<LogItem>, LinkedListNode<LogItem>> Get(int num = 100, LogLevel level = LogLevel.All, bool HasChat = true)
        {
            return logger.Get(num, level, HasChat);
        }

        public Tuple<List<LogItem>, LinkedListNode<LogItem>> GetUpdates(LinkedListNode<LogItem> node, LogLevel level = LogLevel.All, bool HasChat = true)
        {
            return logger.GetUpdates(node, level, HasChat);
        }

        public LogItem GetLast(LinkedListNode<LogItem> node, LogLevel level = LogLevel.All)
        {
            return logger.GetLast(node, level);
        }

        public void Critical(string str) { Enqueue(new LogItem(LogLevel.Critical, str)); }
        public void Debug(string str) { Enqueue(new LogItem(LogLevel.Debug, str)); }
        public void Error(string str) { Enqueue(new LogItem(LogLevel.Error, str)); }
        public void Fatal(string str) { Enqueue(new LogItem(LogLevel.Fatal, str)); }
        public void Trace(string str) { Enqueue(new LogItem(LogLevel.Trace, str)); }
        public void Warn(string str) { Enqueue(new LogItem(LogLevel.Warning, str)); }
        public void Data(string str) { Enqueue(new LogItem(LogLevel.Data, str)); }
        public void UsbData(string str) { Enqueue(new LogItem(LogLevel.UsbData, str)); }
        public void Info(string str) { Enqueue(new LogItem(LogLevel.Info, str)); }
        
        /// <summary>
        /// Passes log at Result (4) and failures at Error (2), so a Warning filter shows failures
        /// but hides passes.
        /// </summary>
        public void ResultPass(string str) { Enqueue(new LogItem(LogMode.Result, LogLevel.Result, str)); }
        public void ResultFail(string str) { Enqueue(new LogItem(LogMode.Result, LogLevel.Error, str)); }
        public void Message(string str, LogLevel level = LogLevel.Info) { Enqueue(new LogItem(LogMode.Message, level, str)); }

        public void Exception(Exception e)
        {
            Critical("Exception: " + e.Message);
            Info(e.ToString());
        }

        /// <summary>
        /// Overwrites any Source already set on the item.
        /// </summary>
        private void Enqueue(LogItem log)
        {
            log.Source = this.Source;
            logger.Enqueue(log);
        }

        /// <summary>
        /// Forwards the item unchanged, keeping its own Source.
        /// </summary>
        public void Relay(LogItem log)
        {
            logger.Enqueue(log);
        }

        public void NewFile(string path)
        {
            logger.NewFile(path);
        }

        public void CloseFile()
        {
            logger.CloseFile();
        }

        public void SessionFile()
        {
            logger.SessionFile();
        }
    }

    public sealed class LogManager
    {
        private static volatile Logger instance;
        private static object sema = new Object();

        public static string FilePath { get; set; }

        /// <summary>
        /// Checks again inside the lock so that concurrent first callers share one Logger; FilePath
        /// is read only at creation, and later file changes go through NewFile.
        /// </summary>
        public static Logger Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (sema)
                    {
                        if (instance == null)
                        {
                            if (string.IsNullOrWhiteSpace(FilePath))
                                instance = new Logger();
                            else
                                instance = new Logger(FilePath);
                        }
                    }
                }

                return instance;
            }
        }
    }

    /// <summary>
    /// Every constructor stamps local time; those without a LogMode argument end with Mode 0,
    /// LogMode.Trace, and those without a source leave Source null.
    /// </summary>
    [Serializable]
    public class LogItem
    {
        public LogLevel Level;
        public LogMode Mode;
        public string Value;
        public string Source;
        public DateTime Time;

        public LogItem()
        {
            this.Mode = LogMode.Trace;
            this.Level = LogLevel.Trace;
            this.Value = "";
            this.Time = DateTime.Now;
        }

        public LogItem(string str)
        {
            this.Mode = LogMode.Trace;
            this.Level = LogLevel.Trace;
            this.Value = str;
            this.Time = DateTime.Now;
        }

        public LogItem(LogLevel lvl, string str)
        {
            this.Level = lvl;
            this.Value = str;
            this.Time = DateTime.Now;
        }

        public LogItem(LogMode mod, LogLevel lvl, string str)
        {
            this.Mode = mod;
            this.Level = lvl;
            this.Value = str;
            this.Time = DateTime.Now;
        }

        public LogItem(LogLevel lvl, string src, string str)
        {
            this.Level = lvl;
            this.Source = src;
            this.Value = str;
            this.Time = DateTime.Now;
        }

        public LogItem(LogMode mod, LogLevel lvl, string src, string str)
        {
            this.Mode = mod;
            this.Level = lvl;
            this.Source = src;
            this.Value = str;
            this.Time = DateTime.Now;
        }
    }
}
