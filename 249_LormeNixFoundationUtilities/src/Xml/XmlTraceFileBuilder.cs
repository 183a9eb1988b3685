using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.Foundation.Utilities.Xml
{
  /// <summary>
  ///   Provides methods for managing a file of trace data in an array of
  ///   <see cref="T:System.Xml.Linq.XElement" />
  /// </summary>
  /// <remarks>
  ///   <para>
  ///     The trace data begins with a call to the <c cref="M:LormeNix.Foundation.Utilities.Xml.XmlTraceFileBuilder.BeginTracing(System.String,System.String)">
  ///     BeginTracing(string, string)
  /// </c>
  ///     method
  ///     of a static instance of <see cref="T:LormeNix.Foundation.Utilities.Xml.XmlTraceFileBuilder" />
  ///     and
  ///     ends with a call to the instance's <c cref="M:LormeNix.Foundation.Utilities.Xml.XmlTraceFileBuilder.CompleteTracing">CompleteTracing()</c>
  ///     method.
  ///   </para>
  /// </remarks>
  public class XmlTraceFileBuilder
  {
    private string _fileName;
    private string _outputFolderPath;
    private List<XElement> _traceElements;

    public XmlTraceFileBuilder ()
    {
    }

    /// <summary>
    ///   Gets the folder path where <see cref="!:CompleteTracing()">CompleteTracing()</see>
    ///   will save the trace file.
    /// </summary>
    public string OutputFolderPath
    {
      get
      {
        return this._outputFolderPath;
      }
    }

    /// <summary>
    ///   Begins (or clears) a trace of data to an array of
    ///   <see cref="T:System.Xml.Linq.XElement" />.
    /// </summary>
    public void BeginTracing (string name, string outputFolderPath)
    {
      this._fileName = FileHelper.ReplaceInvalidFileNameChars(name, '_');
      this._outputFolderPath = outputFolderPath;
      this._traceElements = new List<XElement>();
    }

    /// <summary>Determines if a trace is currently active.</summary>
    public bool IsTracingActive
    {
      get
      {
        if (!string.IsNullOrWhiteSpace(this._fileName))
          return this._traceElements != null;
        return false;
      }
    }

    public void AddTraceElement (XElement element)
    {
      if (!this.IsTracingActive)
        return;
      this._traceElements.Add(element);
    }

    public void AddTraceElement (string elementName, object elementObject)
    {
      if (!this.IsTracingActive)
        return;
      XmlRepresentationBuilder representationBuilder = new XmlRepresentationBuilder();
      XElement element;
      if (elementObject is IEnumerable && !(elementObject is string) && elementObject.GetType().GetCustomAttributes(typeof (XmlRepresentableAttribute), true).Length == 0)
        element = representationBuilder.CreateEnumerableElement(elementName, "Item", (IEnumerable) elementObject);
      else
        element = representationBuilder.CreateElement(elementName, elementObject);
      this.AddTraceElement(element);
    }

    /// <summary>Complete tracing and output the trace file.</summary>
    public void CompleteTracing ()
    {
      if (!this.IsTracingActive || this._traceElements.Count == 0)
      {
        this._traceElements = (List<XElement>) null;
      }
      else
      {
        string fileName = string.Format("{0}.xml", (object) this._fileName);
        string contentbody = string.Empty;
        try
        {
          contentbody = new XDocument((object) new XComment(this._fileName), (object) new XElement((XName) "Root", (object) this._traceElements)).ToString();
          XmlTraceFileBuilder.Write(fileName, contentbody, this._outputFolderPath);
        }
        catch (Exception ex)
        {
        }
        this._fileName = string.Empty;
        this._traceElements = (List<XElement>) null;
      }
    }

    private static string VerifyOutputPath (string outputPath)
    {
      string path = XmlTraceFileBuilder.VerifyPath(outputPath);
      if (string.IsNullOrWhiteSpace(path))
      {
        path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "LormeNix");
        path = Path.Combine(path, "Trace");
        path = XmlTraceFileBuilder.VerifyPath(path);
      }
      if (!path.Equals(string.Empty) && !path.EndsWith("\\"))
        path += "\\";
      return path;
    }

    private static string VerifyPath (string filePath)
    {
      if (!string.IsNullOrWhiteSpace(filePath) && !Directory.Exists(filePath))
      {
        try
        {
          Directory.CreateDirectory(filePath);
        }
        catch (Exception ex)
        {
          filePath = string.Empty;
        }
      }
      return filePath;
    }

    private static void Write (string fileName, string contentbody, string outputPath)
    {
      string outputPath1 = XmlTraceFileBuilder.VerifyOutputPath(outputPath);
      if (string.IsNullOrWhiteSpace(outputPath1))
        return;
      StreamWriter streamWriter = (StreamWriter) null;
      try
      {
        streamWriter = new StreamWriter(Path.Combine(outputPath1, fileName), false);
        streamWriter.WriteLine(contentbody);
      }
      catch (Exception ex)
      {
      }
      finally
      {
        streamWriter?.Close();
      }
    }
  }
}
