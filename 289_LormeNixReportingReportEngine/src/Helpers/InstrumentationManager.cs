/*
 * Collects timestamped, categorised log messages in memory behind a lazily created singleton and
 * writes them out as tab-separated text, CSV or XML. The logging flag, the low-level flag and a
 * default folder come from Connector.Current when the instance is first built, and every add or
 * timer call checks the logging flag and the category before anything is recorded. Timers measure
 * a span with a Stopwatch and, when disposed, feed the elapsed milliseconds back through
 * AddTimedMessage. Saving either asks the user for a path or takes a given one, picks the format
 * from the file extension, and routes to the XML or text writer; filtered saves take indices into
 * MessageLog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
  public class InstrumentationManager
  {
    public enum Category
    {
      General,
      Processing,
      Internal,
      External,
      UI,
      Designer,
      LowLevel,
      Delivery,
      Preview,
      Display,
      Search,
      Viewer,
  }

    /// <summary>
    /// Element and attribute names shared by the XML writer, the test-output writer and the text
    /// header.
    /// </summary>
    private const string _instrumentationLogTag = "InstrumentationLog";
    private const string _dateAttribName = "DateWitten";
    private const string _logEntryTag = "LogEntry";
    private const string _logEntryLoggedOnTag = "LoggedOn";
    private const string _logEntryCategoryTag = "Category";
    private const string _logEntryMessageTag = "Message";
    private const string _logEntryProcessTimeTag = "ProcessingTime";

    public enum OutputFormat
    {
      Text,
      CSV,
      XML
    }

    /// <summary>
    /// Created on first access to Instance; every caller then shares its flags and message list.
    /// </summary>
    private static InstrumentationManager _instance;
    private bool _isLogging;
    private bool _includeLowLevelLogging;
    private string _instrumentationLogPath;
    /// <summary>
    /// Created lazily by MessageLog, so it stays null until the first message or read;
    /// HasLoggedData and ClearLog both tolerate the null.
    /// </summary>
    private List<LogEntry> _messageLog;
    /// <summary>
    /// From the last time that they saved, if they did.
    /// </summary>
    private string _logFilePath;

    private InstrumentationManager()
    {
      // Fills the logging flag, the low-level flag and the configured log folder in one call, so
      // logging can already be on without StartLogging.
      Connector.Current.LoadInstrumentationManagerConfiguration(out _isLogging, out _includeLowLevelLogging, out _instrumentationLogPath);
    }

    public static InstrumentationManager Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new InstrumentationManager();
        }
        return _instance;
      }
    }

    public bool IsLogging
    {
      get { return _isLogging; }
    }

    public bool HasLoggedData
    {
      get { return _messageLog != null && _messageLog.Count > 0; }
    }

    public List<LogEntry> MessageLog
    {
      get
      {
        if (_messageLog == null)
        {
          _messageLog = new List<LogEntry>();
        }
        return _messageLog;
      }
    }

    public bool IncludeLowLevelLogging
    {
      get { return _includeLowLevelLogging; }
      set { _includeLowLevelLogging = value; }
    }

    /// <summary>
    /// Accepts empty input, a rooted path, or a bare file name with no directory part; a relative
    /// path such as logs\run.txt returns false. These are the shapes SaveToFile(string) places
    /// sensibly: rooted, or a name inside the folder from ResolvePath.
    /// </summary>
    public static bool CheckFileName(string filePath)
    {
      if (string.IsNullOrWhiteSpace(filePath))
        return true;
      if (Path.IsPathRooted(filePath))
        return true;
      if (Path.GetFileName(filePath) == filePath)
        return true;
      return false;
    }

    #region Logging API

    /// <summary>
    /// Only ever turns logging on; nothing in this class sets the flag back to false.
    /// </summary>
    public void StartLogging()
    {
      _isLogging = true;
    }

    public void AddMessage(Category category, string message)
    {
      if (_isLogging && IsCategoryEnabled(category))
      {
        // -1 marks an untimed entry; the XML and CSV writers omit the processing time when it is
        // negative.
        DoLogMessage(category, message, -1);
      }
    }

    /// <summary>
    /// The elapsed time is folded into the text, e.g. message Render with 12 gives Render took
    /// 12ms, and is also kept as the entry's ProcessingTime.
    /// </summary>
    public void AddTimedMessage(Category category, string message, long processingTime)
    {
      if (_isLogging && IsCategoryEnabled(category))
      {
        string timedMessage = string.Format(CultureInfo.CurrentCulture, "{0} took {1}ms", message, processingTime);
        DoLogMessage(category, timedMessage, processingTime);
      }
    }

    /// <summary>
    /// Returns null when logging is off or the category is disabled; a C# using statement accepts
    /// null, so callers can wrap work in using without checking.
    /// </summary>
    public IDisposable CreateTimer(Category category, string message)
    {
      if (_isLogging && IsCategoryEnabled(category))
        return new InstrumentationTimer(category, message);
      return null;
    }

    /// <summary>
    /// Also null when disabled, so callers must check the result before calling AppendToMessage or
    /// ReplaceMessage on it.
    /// </summary>
    public UpdatableTimer CreateUpdatableTimer(Category category, string message)
    {
      if (_isLogging && IsCategoryEnabled(category))
        return new UpdatableTimer(category, message);
      return null;
    }

    public void ClearLog()
    {
      if (_messageLog != null)
      {
        _messageLog.Clear();
      }
    }

    /// <summary>
    /// filteredEntries holds indices into MessageLog; null or empty saves every entry. Returns
    /// false if the user cancels the dialog or the write fails.
    /// </summary>
    public bool SaveToFile(List<int> filteredEntries)
    {
      String fileName;
      OutputFormat format;

      if (TryGetLogFilePath(out fileName, out format))
      {
        return WriteFile(fileName, format, filteredEntries);
      }

      return false;
    }

    /// <summary>
    /// Always saves the whole log. Example: run1 becomes run1.txt in the ResolvePath folder and is
    /// written as text; C:\logs\a.csv is written as CSV to C:\logs.
    /// </summary>
    public bool SaveToFile(string filePath)
    {
      string directory;
      string fileName;
      // Path.IsPathRooted returns false for null and empty input, so those fall through to the
      // whitespace branch.
      if (Path.IsPathRooted(filePath))
      {
        directory = Path.GetDirectoryName(filePath);
        fileName = Path.GetFileName(filePath);
      }
      else if (string.IsNullOrWhiteSpace(filePath))
      {
        directory = ResolvePath();
        fileName = string.Empty;
      }
      else
      {
        directory = ResolvePath();
        fileName = filePath;
      }

      if (string.IsNullOrWhiteSpace(fileName))
      {
        // With no name given, the name comes from a resource format string applied to the current
        // time, always ending in .txt.
        fileName = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("IntrumentationLog_FileSave_FileName_Format"), DateTime.Now);
        fileName = fileName + ".txt";
      }
      else if (string.IsNullOrEmpty(Path.GetExtension(fileName)))
      {
        // A name with no extension gets .txt, so GetFormat then picks plain text; a given .csv or
        // .xml extension is kept and decides the format.
        fileName = Path.ChangeExtension(fileName, ".txt");
      }

      var fullFileName = Path.Combine(directory, fileName);
      OutputFormat format = GetFormat(fullFileName);
      return WriteFile(fullFileName, format, null);
    }

    /// <summary>
    /// Only CSV changes the output; asking for XML here yields the tab-separated text, since XML is
    /// produced only by WriteFileXML.
    /// </summary>
    public string CreateText(List<int> filteredEntries, OutputFormat format)
    {
      return CreateText(filteredEntries, format == OutputFormat.CSV);
    }


    /// <summary>
    /// Emits one container per entry into a test writer, stripping timing text from messages so the
    /// result does not depend on how long the work took.
    /// </summary>
    public void WriteTestOutput(ITestInstrumentationWriter instrumentationSummaryWriter)
    {
      using (instrumentationSummaryWriter.CreateContainerElement("LogEntries"))
      {
        instrumentationSummaryWriter.AddAttribute("Count", MessageLog.Count.ToString());

        foreach (var logRow in MessageLog)
        {
          using (instrumentationSummaryWriter.CreateContainerElement(_logEntryTag))
          {
            if (instrumentationSummaryWriter.Options.IncludeTimeStamp)
              instrumentationSummaryWriter.AddAttribute(_logEntryLoggedOnTag, logRow.TimeLogged.ToString("O"));

            instrumentationSummaryWriter.AddAttribute(_logEntryCategoryTag, logRow.Category.ToString());

            bool timedEntry;
            var bestEffortMessage = logRow.Message;
            // Every copy of the first match's text is removed. Example: Render took 12ms becomes
            // Render, and the entry counts as timed.
            var matches = System.Text.RegularExpressions.Regex.Matches(bestEffortMessage, " took \\d+ms");
            if (matches.Count > 0)
            {
              timedEntry = true;
              bestEffortMessage = bestEffortMessage.Replace(matches[0].Value, string.Empty);
            }
            else
            {
              timedEntry = false;
            }
            if (!timedEntry)
            {
              // Untimed messages may carry a TimeSpan: ... Sec fragment, which is removed the same
              // way but does not make the entry timed.
              matches = System.Text.RegularExpressions.Regex.Matches(bestEffortMessage, @"TimeSpan: [^\r\n]+ Sec");
              if (matches.Count > 0)
              {
                bestEffortMessage = bestEffortMessage.Replace(matches[0].Value, string.Empty);
              }
            }
            instrumentationSummaryWriter.AddAttribute(_logEntryMessageTag, bestEffortMessage);

            if (timedEntry && instrumentationSummaryWriter.Options.IncludeElapsed)
            {
              // The value comes from the stored ProcessingTime, not from the text that was
              // stripped.
              instrumentationSummaryWriter.AddAttribute(_logEntryProcessTimeTag, logRow.ProcessingTime.ToString());
            }
          }
        }
      }
    }
    #endregion Logging API

    #region Data structures
    /// <summary>
    /// Immutable record stamped with local time when created; ProcessingTime is -1 for untimed
    /// entries.
    /// </summary>
    public class LogEntry
    {
      private DateTime _timeLogged;
      private Category _category;
      private string _message;
      private long _processingTime;

      public LogEntry(Category category, string message, long processingTime)
      {
        _timeLogged = DateTime.Now;
        _category = category;
        _message = message;
        _processingTime = processingTime;
      }

      public DateTime TimeLogged
      {
        get { return _timeLogged; }
      }

      public Category Category
      {
        get { return _category; }
      }

      public string Message
      {
        get { return _message; }
      }

      public long ProcessingTime
      {
        get { return _processingTime; }
      }
    }

    /// <summary>
    /// Measures from construction to disposal and logs the span as one timed message.
    /// </summary>
    private class InstrumentationTimer : BaseDisposable
    {
      private string _message;
      private Category _category;
      private Stopwatch _stopwatch;

      internal string Message
      {
        get { return _message; }
        set { _message = value; }
      }

      internal InstrumentationTimer(Category category, string message)
      {
        _category = category;
        _message = message;
        _stopwatch = new Stopwatch();
        _stopwatch.Start();
      }

      protected override void DisposeOfManagedResources()
      {
        // Nulling the stopwatch makes a repeated dispose do nothing, so each timer logs at most
        // once.
        if (_stopwatch != null)
        {
          _stopwatch.Stop();
          long processingTime = _stopwatch.ElapsedMilliseconds;
          _stopwatch = null;

          // Logging is checked again at disposal, and AddTimedMessage also rechecks the category,
          // so a span is dropped if low-level logging was switched off in the meantime.
          if (Instance.IsLogging)
          {
            Instance.AddTimedMessage(_category, _message, processingTime);
          }
        }
      }
    }

    /// <summary>
    /// Wraps an InstrumentationTimer so the message can be changed while timing; whatever text is
    /// in place at disposal is what gets logged.
    /// </summary>
    public class UpdatableTimer : BaseDisposable
    {
      private InstrumentationTimer _instrumentationTimer;

      internal UpdatableTimer(Category category, string initialMessage)
      {
        _instrumentationTimer = new InstrumentationTimer(category, initialMessage);
      }

      public void AppendToMessage(string textToAppend)
      {
        _instrumentationTimer.Message += textToAppend;
      }

      public void ReplaceMessage(string message)
      {
        _instrumentationTimer.Message = message;
      }

      protected override void DisposeOfManagedResources()
      {
        if (_instrumentationTimer != null)
          _instrumentationTimer.Dispose();
      }
    }
    #endregion Data structures

    #region Private Methods
    private bool IsCategoryEnabled(Category category)
    {
      // Only LowLevel can be filtered out; every other category is recorded whenever logging is
      // on.
      return (category != Category.LowLevel || _includeLowLevelLogging);
    }

    private void DoLogMessage(Category category, string message, long processingTime)
    {
      MessageLog.Add(new LogEntry(category, message, processingTime));
    }

    private bool TryGetLogFilePath(out string fileName, out OutputFormat format)
    {
      fileName = null;
      format = OutputFormat.Text;

      // The Microsoft.Win32 dialog's ShowDialog returns a nullable bool; only true counts, so
      // cancel returns false.
      SaveFileDialog dlg = new SaveFileDialog();
      dlg.Title = EngineResourceHelper.GetResourceString("IntrumentationLog_FileSave_Title");
      dlg.FileName = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("IntrumentationLog_FileSave_FileName_Format"), DateTime.Now);
      dlg.OverwritePrompt = true;
      dlg.RestoreDirectory = true;
      dlg.Filter = EngineResourceHelper.GetResourceString("IntrumentationLog_FileSave_Filter");
      dlg.InitialDirectory = ResolvePath();

      var result = dlg.ShowDialog();
      if (result == true)
      {
        fileName = dlg.FileName;
        // Remembering the chosen folder makes ResolvePath start later saves there.
        _logFilePath = Path.GetDirectoryName(fileName);
        format = GetFormat(fileName);
        return true;
      }

      return false;
    }

    private static OutputFormat GetFormat(string fileName)
    {
      // Case-insensitive: .Csv and .CSV both give CSV; anything else, including no extension,
      // gives Text.
      string extension = Path.GetExtension(fileName).ToUpperInvariant();
      switch (extension)
      {
        case ".CSV":
          return OutputFormat.CSV;
        case ".XML":
          return OutputFormat.XML;
        default:
          return OutputFormat.Text;
      }
    }

    /// <summary>
    /// Prefers the folder of the last dialog save, then the configured log path, then Documents;
    /// the choice is then passed to PathHelper.CheckInitialDirectory with Documents as the
    /// fallback.
    /// </summary>
    private string ResolvePath()
    {
      string initialPath;
      if (string.IsNullOrWhiteSpace(_logFilePath))
      {
        if (string.IsNullOrWhiteSpace(_instrumentationLogPath))
        {
          initialPath = PathHelper.DocumentsFolder;
        }
        else
        {
          initialPath = _instrumentationLogPath;
        }
      }
      else
      {
        initialPath = _logFilePath;
      }
      initialPath = PathHelper.CheckInitialDirectory(initialPath, PathHelper.DocumentsFolder);
      return initialPath;
    }

    private bool WriteFile(string fileName, OutputFormat format, List<int> filteredEntries)
    {
      bool didWriteFile;
      if (format == OutputFormat.XML)
      {
        didWriteFile = WriteFileXML(fileName, filteredEntries);
      }
      else
      {
        // CreateText always starts with a header line, so the text handed on here is never empty.
        var logText = CreateText(filteredEntries, format == OutputFormat.CSV);
        didWriteFile = WriteFile(fileName, logText);
      }
      return didWriteFile;
    }

    private bool WriteFile(string fileName, string logText)
    {
      try
      {
        if (!string.IsNullOrWhiteSpace(logText))
        {
          var directory = Path.GetDirectoryName(fileName);
          if (!Directory.Exists(directory))
          {
            // Missing folders are created before the file is opened; FileMode.Create overwrites an
            // existing file.
            Directory.CreateDirectory(directory);
          }
          using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
          {
            using (var sw = new StreamWriter(fileStream, Encoding.UTF8))
            {
              sw.Write(logText);
            }
          }
        }
        return true;
      }
      catch (System.Exception)
      {
        // Any exception while creating the folder or writing is reported as false rather than
        // thrown.
        return false;
      }
    }

    private bool WriteFileXML(string fileName, List<int> filteredEntries)
    {
      try
      {
        var directory = Path.GetDirectoryName(fileName);
        if (!Directory.Exists(directory))
        {
          Directory.CreateDirectory(directory);
        }
        using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
        {
          var xmlWriterSettings = new XmlWriterSettings();
          xmlWriterSettings.Indent = true;
          using (var xmlWriter = XmlWriter.Create(fileStream, xmlWriterSettings))
          {
            xmlWriter.WriteStartElement(_instrumentationLogTag);
            xmlWriter.WriteAttributeString(_dateAttribName, DateTime.Now.ToString("O"));

            // Same selection rule as CreateText: null or empty writes all entries, otherwise only
            // the listed indices in the order given.
            if (filteredEntries == null || filteredEntries.Count == 0)
            {
              foreach (var entry in MessageLog)
              {
                WriteEntryXml(xmlWriter, entry);
              }
            }
            else
            {
              foreach (var index in filteredEntries)
              {
                WriteEntryXml(xmlWriter, MessageLog[index]);
              }
            }
            xmlWriter.WriteEndElement();
          }
        }
        return true;
      }
      catch (System.Exception)
      {
        return false;
      }
    }

    private static void WriteEntryXml(XmlWriter writer, LogEntry logEntry)
    {
      writer.WriteStartElement(_logEntryTag);
      writer.WriteElementString(_logEntryLoggedOnTag, logEntry.TimeLogged.ToString("O"));
      writer.WriteElementString(_logEntryCategoryTag, logEntry.Category.ToString());
      writer.WriteElementString(_logEntryMessageTag, logEntry.Message);
      // Untimed entries (-1) get no ProcessingTime element.
      if (logEntry.ProcessingTime >= 0)
        writer.WriteElementString(_logEntryProcessTimeTag, logEntry.ProcessingTime.ToString());
      writer.WriteEndElement();
    }

    /// <summary>
    /// Tab-separated text has three columns and CSV adds a fourth, e.g. the CSV header is Time
    /// Logged,Category,Message,Processing Time (ms).
    /// </summary>
    private string CreateText(List<int> filteredEntries, bool csvMode)
    {
      String delimiter = GetDelimiterForMode(csvMode);

      StringBuilder output = new StringBuilder();
      output.Append("Time Logged");
      output.Append(delimiter);
      output.Append(_logEntryCategoryTag);
      output.Append(delimiter);
      output.Append(_logEntryMessageTag);

      if (csvMode)
      {
        output.Append(delimiter);
        output.AppendLine("Processing Time (ms)");
      }
      else
      {
        output.AppendLine();
      }

      if (filteredEntries == null || filteredEntries.Count == 0)
      {
        foreach (var entry in MessageLog)
        {
          CreateEntryText(entry, csvMode, output);
        }
      }
      else
      {
        foreach (var index in filteredEntries)
        {
          CreateEntryText(MessageLog[index], csvMode, output);
        }
      }

      return output.ToString();
    }

    private static void CreateEntryText(LogEntry entry, bool csvMode, StringBuilder output)
    {
      string delimiter = GetDelimiterForMode(csvMode);

      // Time of day only, to hundredths of a second, with no date.
      output.Append(entry.TimeLogged.ToString("HH:mm:ss.ff", CultureInfo.CurrentCulture));
      output.Append(delimiter);
      output.Append(entry.Category.ToString());
      output.Append(delimiter);

      var message = entry.Message;
      if (message.Contains(Environment.NewLine))
      {
        var lines = message.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
        // CSV joins the lines with spaces to keep one record per row; text starts each later line
        // with two tabs so it sits under the Message column.
        if (csvMode)
        {
          message = string.Join(" ", lines);
          output.Append(message);
        }
        else
        {
          bool first = true;
          foreach (var line in lines)
          {
            if (first)
            {
              first = false;
            }
            else
            {
              output.AppendLine();
              output.Append(delimiter);
              output.Append(delimiter);
            }
            output.Append(line);
          }
        }
      }
      else
      {
        output.Append(message);
      }

      // CSV rows end with the processing time, or an empty fourth field for untimed entries; text
      // rows simply end.
      if (csvMode)
      {
        output.Append(delimiter);
        if (entry.ProcessingTime >= 0)
        {
          output.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0}", entry.ProcessingTime));
        }
        else
        {
          output.AppendLine();
        }
      }
      else
      {
        output.AppendLine();
      }
    }

    private static string GetDelimiterForMode(bool csvMode)
    {
      return csvMode ? "," : "\t";
    }
    #endregion Private Methods
  }
}
