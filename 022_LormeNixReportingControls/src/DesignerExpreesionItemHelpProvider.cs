using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ReportEngine.Core;
using WpfHelper = LormeNix.Reporting.ReportEngine.Core.WpfHelper;
using System.Runtime.InteropServices.ComTypes;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;


namespace LormeNix.Reporting.Controls
{
   #region DesignerExpreesionItemHelpProvider
   /// <summary>
   /// Design expression item helper provider
   /// </summary>
   internal sealed partial class DesignerExpreesionItemHelpProvider
   {
      /// <summary>
      /// Section overrides map
      /// </summary>
      private static readonly MultiMap<string, string> _sectionOverridesMap;
      /// <summary>
      /// Instance
      /// </summary>
      private static DesignerExpreesionItemHelpProvider _instance = new DesignerExpreesionItemHelpProvider();
      /// <summary>
      /// Gets Instance
      /// </summary>
      internal static DesignerExpreesionItemHelpProvider Instance
      {
         get
         {
            return _instance;
         }
      }
      /// <summary>
      /// Windows1252 encoding
      /// </summary>
      private static Encoding _windows1252Encoding = Encoding.GetEncoding("Windows-1252");
      /// <summary>
      /// The hellp file path
      /// </summary>
      private string _helpFilePath = null;
      /// <summary>
      /// Holds Help Data
      /// </summary>
      private Dictionary<string, ItemHelpData> _helpData;
      /// <summary>
      /// Item Help Data
      /// </summary>
      internal struct ItemHelpData
      {
         private string _topic;
         private string _title;
         private string _summary;

         /// <summary>
         /// Gets Topic
         /// </summary>
         internal string Topic
         {
            get
            {
               return _topic;
            }
         }

         /// <summary>
         /// Gets Title
         /// </summary>
         internal string Title
         {
            get
            {
               return _title;
            }
         }

         /// <summary>
         /// Gets Summary
         /// </summary>
         internal string Summary
         {
            get
            {
               return _summary;
            }
         }

         /// <summary>
         /// Conctructor for ItemHelpData
         /// </summary>
         /// <param name="topic">Topic</param>
         /// <param name="title">Title</param>
         /// <param name="summary">Summary</param>
         internal ItemHelpData(string topic, string title, string summary)
         {
            // topic must be non-empty, because topic[0] throws on an empty string; one leading
            // backslash is stripped so the stored topic is relative.
            if (topic[0] == '\\')
            {
               _topic = topic.Substring(1);
            }
            else
            {
               _topic = topic;
            }
            _title = title;
            _summary = summary;
         }

         /// <summary>
         /// Creat item help key
         /// </summary>
         /// <param name="section">Section </param>
         /// <param name="name">Name</param>
         /// <returns>the key</returns>
         internal static string CreateKey(string section, string name)
         {
            // Keys are section+name with all spaces removed and upper-cased invariantly, e.g.
            // ("Functions", "Is Nothing") gives "FUNCTIONS+ISNOTHING"; lookups must build keys the
            // same way.
            string retVal = section + "+" + name;
            retVal = retVal.Replace(" ", string.Empty).ToUpperInvariant();
            return retVal;
         }

         /// <summary>
         /// Gets Section from path
         /// </summary>
         /// <param name="_path">The path</param>
         /// <returns>the section</returns>
         internal static string GetSectionFromPath(string _path)
         {
            string retVal;
            // Folders are tested in this order and the first match wins, so a path containing both
            // \User\ and \Functions\ is classed as "User".
            if (_path.Contains("\\User\\"))
            {
               retVal = "User";
            }
            else if (_path.Contains("\\Global\\"))
            {
               retVal = "Global";
            }
            else if (_path.Contains("\\Aggregate\\"))
            {
               retVal = "Aggregate";
            }
            else if (_path.Contains("\\Functions\\"))
            {
               retVal = "Functions";
            }
            else if (_path.Contains("\\Operators\\"))
            {
               retVal = "Operators";
            }
            else if (_path.Contains("\\Collections\\"))
            {
               retVal = "Collections";
            }
            else
            {
               retVal = null;
            }
            return retVal;
         }

         /// <summary>
         /// Try Unpack Contents
         /// </summary>
         /// <param name="contents">The  contents</param>
         /// <param name="title">The title</param>
         /// <param name="summary">The summary</param>
         /// <returns>true if sucess, otherwise false</returns>
         internal static bool TryUnpackContents(string contents, out string title, out string summary)
         {
            title = null;
            summary = null;
            int titleEnd;
            int titleStart = contents.IndexOf("<h1>");
            if (titleStart != -1)
            {
               // The closing tag is searched from the start of contents, not from titleStart.
               titleEnd = contents.IndexOf("</h1>");
               if (titleEnd != -1)
               {
                  titleStart += "<h1>".Length;
                  title = contents.Substring(titleStart, titleEnd - titleStart);
                  int lnameEnd = title.IndexOf("</a>");
                  if (lnameEnd != -1)
                  {
                     title = title.Substring(lnameEnd + "</a>".Length);
                  }
               }
               else
               {
                  // A heading with no closing tag gives no title, and the page is rejected.
                  return false;
               }
            }
            else
            {
               // A page with no <h1> at all is rejected.
               return false;
            }

            // The summary is the first <p> after the heading; with no <p>, or no closing </p>,
            // summary stays null but the method still returns true.
            int summaryStart = contents.IndexOf("<p>", titleEnd);
            if (summaryStart != -1)
            {
               int summaryEnd = contents.IndexOf("</p>", summaryStart);
               if (summaryEnd != -1)
               {
                  summaryStart += "<p>".Length;
                  summary = WpfHelper.ParseHtml(contents.Substring(summaryStart, summaryEnd - summaryStart));
               }
            }
            return true;
         }

         /// <summary>
         /// Unpack operator help file
         /// </summary>
         /// <param name="section">The secton</param>
         /// <param name="topic">The topic</param>
         /// <param name="contents">the contents</param>
         /// <param name="helpData">The help data</param>
         internal static void UnpackOperatorHelp(string section, string topic, string contents, Dictionary<string, ItemHelpData> helpData)
         {
            List<string> name = new List<string>();
            List<string> display = new List<string>();
            List<string> summary = new List<string>();

            // The parser fills the three lists in parallel; the same index in name, display and
            // summary describes one operator.
            WpfHelper.ParseHtmlForOperatorData(contents, name, display, summary);
            for (int i = 0; i < name.Count; i++)
            {
               string nameKey = DesignerExpreesionItemHelpProvider.ItemHelpData.CreateKey(section, name[i]);
               helpData.Add(nameKey, new ItemHelpData(topic, name[i], summary[i]));
               // An operator with a display form is also stored under that form, so lookups by
               // either spelling succeed; a duplicate key throws from Add.
               if (!string.IsNullOrEmpty(display[i]))
               {                  
                  nameKey = DesignerExpreesionItemHelpProvider.ItemHelpData.CreateKey(section, display[i]);
                  helpData.Add(nameKey, new ItemHelpData(topic, display[i], summary[i]));
               }
            }
         }
      }

      /// <summary>
      /// COM stream class
      /// </summary>
      public class ComStream : Stream
      {
         /// <summary>
         /// Reference to our stream
         /// </summary>
         private System.Runtime.InteropServices.ComTypes.IStream _stream;
         /// <summary>
         /// Initializes a new instance of the ComStream class
         /// </summary>
         /// <param name="stream">here is comstream</param>
         public ComStream(System.Runtime.InteropServices.ComTypes.IStream stream)
         {
            _stream = stream;
            if (_stream == null)
            {
               throw new ArgumentNullException("IStream");
            }
         }

         /// <summary>
         /// Finalizes an instance of the ComStream class. Frees the stream.
         /// </summary>
         ~ComStream()
         {
            Close();
         }

         /// <summary>
         /// Gets the underlying stream object in case one needs to set any
         /// state outside the scope of this class.
         /// </summary>
         protected System.Runtime.InteropServices.ComTypes.IStream IStream
         {
            get
            {
               return _stream;
            }
         }

         /// <summary>
         /// Gets a value indicating whether this Stream can read.
         /// </summary>
         public override bool CanRead
         {
            get
            {
               return (_stream != null);
            }
         }

         /// <summary>
         /// Gets a value indicating whether this Stream can perform Seek
         /// operations.
         /// </summary>
         public override bool CanSeek
         {
            get
            {
               return true;
            }
         }

         /// <summary>
         /// Gets a value indicating whether this Stream can write.
         /// </summary>
         public override bool CanWrite
         {
            get
            {
               return true;
            }
         }

         /// <summary>
         /// Gets the length of this Stream.
         /// </summary>
         public override long Length
         {
            get
            {
               if (_stream == null)
               {
                  throw new ObjectDisposedException("IStream");
               }

               STATSTG stat;
               // Flag 1 asks Stat not to return the element name, so no name string is allocated
               // that would need freeing.
               _stream.Stat(out stat, 1);
               return stat.cbSize;
            }
         }

         /// <summary>
         /// Sets the length of this Stream.
         /// </summary>
         /// <param name="Value">The length to set</param>
         public override void SetLength(long Value)
         {
            if (_stream == null)
            {
               throw new ObjectDisposedException("IStream");
            }
            _stream.SetSize(Value);
         }

         /// <summary>
         /// Gets or sets the position within the current stream.
         /// </summary>
         public override long Position
         {
            get 
            {
               // Seeking by 0 from the current position returns the position without moving it.
               return Seek(0, SeekOrigin.Current);
            }

            set
            {
               Seek(value, SeekOrigin.Begin);
            }
         }

         /// <summary>
         /// Sets the current position of this Stream to the given value.
         /// </summary>
         /// <param name="offset">The position offset</param>
         /// <param name="origin">The seek reference point</param>
         /// <returns> The new position</returns>
         public override long Seek(long offset, SeekOrigin origin)
         {
            if (_stream == null)
            {
               throw new ObjectDisposedException("IStream");
            }
            long retVal = 0;
            object boxedPosition = retVal;
            GCHandle handle = default(GCHandle);
            try
            {
               // The boxed long is pinned so the native Seek can write the new position into it
               // through a raw pointer; reading it back from the box afterwards picks up that
               // value.
               handle = GCHandle.Alloc(boxedPosition, GCHandleType.Pinned);
               IntPtr nPosition = handle.AddrOfPinnedObject();
               _stream.Seek(offset, (int)origin, nPosition);
               retVal = (long)boxedPosition;
            }
            finally
            {
               if (handle.IsAllocated)
               {
                  handle.Free();
               }
            }

            return retVal;
         }

         /// <summary>
         /// Reads a sequence of bytes from the current stream and advances the
         /// position within the stream by the number of bytes read.
         /// </summary>
         /// <param name="buffer">The buffer </param>
         /// <param name="offset">The beginning offset</param>
         /// <param name="count">The nymber of bytes read</param>
         /// <returns>the offset+read</returns>
         public override int Read(byte[] buffer, int offset, int count)
         {
            if (_stream == null)
            {
               throw new ObjectDisposedException("IStream");
            }
            int retVal = 0;
            object boxedRead = retVal;
            GCHandle handle = default(GCHandle);
            try
            {
               // Same pinning as in Seek: the native Read writes the byte count into the boxed
               // int.
               handle = GCHandle.Alloc(boxedRead, GCHandleType.Pinned);
               IntPtr nRead = handle.AddrOfPinnedObject();
               // With a nonzero offset, data is read into a temporary buffer and copied in at the
               // offset, because IStream.Read always writes from index 0 of the array passed.
               if (0 != offset)
               {
                  byte[] temp = new byte[count];
                  _stream.Read(temp, count, nRead);
                  retVal = (int)boxedRead;
                  // Only the bytes actually read are copied, so a short read near the end of the
                  // stream never copies stale bytes.
                  Array.Copy(temp, 0, buffer, offset, retVal);
               }
               else
               {
                  _stream.Read(buffer, count, nRead);
                  retVal = (int)boxedRead;
               }
            }
            finally
            {
               if (handle.IsAllocated)
               {
                  handle.Free();
               }
            }
            return retVal;
         }

         /// <summary>
         /// Writes a sequence of bytes to the current stream and advances the
         /// current position within this stream by the number of bytes written.
         /// </summary>
         /// <param name="buffer"> The buffer</param>
         /// <param name="offset">The beginning offset</param>
         /// <param name="count">The number of bytes written</param>
         public override void Write(byte[] buffer, int offset, int count)
         {
            if (_stream == null)
            {
               throw new ObjectDisposedException("IStream");
            }
            if (0 == offset)
            {
               // A null pointer for the written count is passed, so the number of bytes written is
               // never checked.
               _stream.Write(buffer, count, IntPtr.Zero);
            }
            else
            {
               int cb = count;
               byte[] temp = new byte[cb];
               Array.Copy(buffer, offset, temp, 0, cb);
               _stream.Write(temp, cb, IntPtr.Zero);
            }
         }

         /// <summary>
         /// Closes the current stream and releases any resources (such as
         /// sockets and file handles) associated with the current stream.
         /// </summary>
         public override void Close()
         {
            // Close runs at most once: _stream is set to null, and the finalizer is then
            // suppressed.
            if (_stream != null)
            {
               // Changes are committed before the COM reference is released; after that every
               // member except Close and CanRead throws ObjectDisposedException.
               _stream.Commit(0);
               Marshal.ReleaseComObject(_stream);
               _stream = null;
               GC.SuppressFinalize(this);
            }
         }

         /// <summary>
         /// Clears all buffers for this stream and causes any buffered data to
         /// be written to the underlying device.
         /// </summary>
         public override void Flush()
         {
            if (_stream == null)
            {
               throw new ObjectDisposedException("IStream");
            }
            _stream.Commit(0);
         }
      }

      /// <summary>
      /// Enum for Compaction Level
      /// </summary>
      public enum ECompactionLev
      {
         COMPACT_DATA,
         COMPACT_DATA_AND_PATH = COMPACT_DATA + 1
      }
      [ComImport(), Guid("0000000D-0000-0000-C000-000000000046"),
      InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
      [SuppressUnmanagedCodeSecurity]
      public interface IEnumSTATSTG
      {
         [PreserveSig]
         int Next(
            int celt,
            out STATSTG rgVar,
            out int pceltFetched);

         [PreserveSig]
         int Skip(
            int celt);

         [PreserveSig]
         int Reset();

         int Clone(out IEnumSTATSTG newEnum);
      }

      [ComImport(), Guid("0000000a-0000-0000-C000-000000000046"),
      InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
      public interface ILockBytes
      {
         int ReadAt(
            long ulOffset,
            out IntPtr pv,
            int cb);

         int WriteAt(
            long ulOffset,
            IntPtr pv,
            int cb);

         void Flush();

         void SetSize(
            long cb);

         void LockRegion(
            long libOffset,
            long cb,
            int dwLockType);

         void UnlockRegion(
            long libOffset,
            long cb,
            int dwLockType);

         void Stat(
            ref STATSTG pstatstg,
            int grfStatFlag);
      }

      [ComImport(),
      Guid("0000000B-0000-0000-C000-000000000046"),
      InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
      [SuppressUnmanagedCodeSecurity]
      public interface IStorage
      {
         [return: MarshalAs(UnmanagedType.Interface)]
         IStream CreateStream(
            [In, MarshalAs(UnmanagedType.BStr)] string pwcsName,
            [In, MarshalAs(UnmanagedType.U4)] int grfMode,
            [In, MarshalAs(UnmanagedType.U4)] int reserved1,
            [In, MarshalAs(UnmanagedType.U4)] int reserved2);

         [return: MarshalAs(UnmanagedType.Interface)]
         IStream OpenStream(
            [In, MarshalAs(UnmanagedType.BStr)] string pwcsName,
            IntPtr reserved1,
            [In, MarshalAs(UnmanagedType.U4)] int grfMode,
            [In, MarshalAs(UnmanagedType.U4)] int reserved2);

         [return: MarshalAs(UnmanagedType.Interface)]
         IStorage CreateStorage(
            [In, MarshalAs(UnmanagedType.BStr)] string pwcsName,
            [In, MarshalAs(UnmanagedType.U4)] int grfMode,
            [In, MarshalAs(UnmanagedType.U4)] int reserved1,
            [In, MarshalAs(UnmanagedType.U4)] int reserved2);

         [return: MarshalAs(UnmanagedType.Interface)]
         IStorage OpenStorage(
            [In, MarshalAs(UnmanagedType.BStr)] string pwcsName,
            IntPtr pstgPriority,
            [In, MarshalAs(UnmanagedType.U4)] int grfMode,
            IntPtr snbExclude,
            [In, MarshalAs(UnmanagedType.U4)] int reserved);

         void CopyTo(
            int ciidExclude,
            [In, MarshalAs(UnmanagedType.LPArray)] Guid[] rgiidExclude,
            IntPtr snbExclude,
            [In, MarshalAs(UnmanagedType.Interface)] IStorage pstgDest);

         void MoveElementTo(
            [In, MarshalAs(UnmanagedType.BStr)] string pwcsName,
            [In, MarshalAs(UnmanagedType.Interface)] IStorage pstgDest,
            [In, MarshalAs(UnmanagedType.BStr)] string pwcsNewName,
            [In, MarshalAs(UnmanagedType.U4)] int grfFlags);

         void Commit(
            int grfCommitFlags);

         void Revert();

         int EnumElements(
            [In, MarshalAs(UnmanagedType.U4)] int reserved1,
            IntPtr reserved2,
            [In, MarshalAs(UnmanagedType.U4)] int reserved3,
            [MarshalAs(UnmanagedType.Interface)] out IEnumSTATSTG ppenum);

         void DestroyElement(
            [In, MarshalAs(UnmanagedType.BStr)] string pwcsName);

         void RenameElement(
            [In, MarshalAs(UnmanagedType.BStr)] string pwcsOldName,
            [In, MarshalAs(UnmanagedType.BStr)] string pwcsNewName);

         void SetElementTimes(
            [In, MarshalAs(UnmanagedType.BStr)] string pwcsName,
            [In] FILETIME pctime,
            [In] FILETIME patime,
            [In] FILETIME pmtime);

         void SetClass(
            ref Guid clsid);

         void SetStateBits(
            int grfStateBits,
            int grfMask);

         int Stat(
            out STATSTG pStatStg,
            int grfStatFlag);
      };

      public struct ITS_Control_Data
      {
         private Int32 cdwControlData;
         private Int32 adwControlData;
      };

      [ComImport(), Guid("88CC31DE-27AB-11D0-9DF9-00A0C922E6EC"),
      InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
      [SuppressUnmanagedCodeSecurity]
      public interface ITStorage
      {
         [return: MarshalAs(UnmanagedType.Interface)]
         IStorage StgCreateDocfile(
            [In, MarshalAs(UnmanagedType.BStr)] string pwcsName,
            Int32 grfMode,
            Int32 reserved);

         [return: MarshalAs(UnmanagedType.Interface)]
         IStorage StgCreateDocfileOnILockBytes(
            ILockBytes plkbyt,
            Int32 grfMode,
            Int32 reserved);

         Int32 StgIsStorageFile(
            [In, MarshalAs(UnmanagedType.BStr)] string pwcsName);

         Int32 StgIsStorageILockBytes(
            ILockBytes plkbyt);

         [return: MarshalAs(UnmanagedType.Interface)]
         IStorage StgOpenStorage(
            [In, MarshalAs(UnmanagedType.BStr)] string pwcsName,
            IntPtr pstgPriority,
            [In, MarshalAs(UnmanagedType.U4)] int grfMode,
            IntPtr snbExclude,
            [In, MarshalAs(UnmanagedType.U4)] int reserved);

         [return: MarshalAs(UnmanagedType.Interface)]
         IStorage StgOpenStorageOnILockBytes(
            ILockBytes plkbyt,
            IStorage pStgPriority,
            Int32 grfMode,
            IntPtr snbExclude,
            Int32 reserved);

         Int32 StgSetTimes(
            [In, MarshalAs(UnmanagedType.BStr)] string lpszName,
            FILETIME pctime,
            FILETIME patime,
            FILETIME pmtime);

         Int32 SetControlData(
            ITS_Control_Data pControlData);

         Int32 DefaultControlData(
            ITS_Control_Data ppControlData);

         Int32 Compact(
            [In, MarshalAs(UnmanagedType.BStr)] string pwcsName,
            ECompactionLev iLev);
      }
      #region Constructor
      /// <summary>
      /// Constructor for expression item provider
      /// </summary>
      private DesignerExpreesionItemHelpProvider()
      {

      }
      #endregion
      #region Constructor
      /// <summary>
      /// Static Constructor for expression item provider
      /// </summary>
      static DesignerExpreesionItemHelpProvider()
      {
         //Do not change these mappings. They're bound to Help
         _sectionOverridesMap = new MultiMap<string, string>();
         _sectionOverridesMap.Add("User (name)", "User");
         _sectionOverridesMap.Add("Globals (name)", "Global");
         _sectionOverridesMap.Add("Fields (name)", "Fields");
         _sectionOverridesMap.Add("ParentFields (name)", "ParentFields");
         _sectionOverridesMap.Add("ScopedFields (scope, name)", "ScopeFields");
         _sectionOverridesMap.Add("Parameters (name)", "Parameters");
         _sectionOverridesMap.Add("Parameters (name)", "SharedParameters");
         _sectionOverridesMap.Add("ReportSettings (name)", "Settings");
         _sectionOverridesMap.Add("SharedSettings (name)", "SharedSettings");
      }
      #endregion
      #region IsLoaded  
      /// <summary>
      /// To check whether help file is loaded or not
      /// </summary>
      /// <param name="helpFilePath">The help file path</param>
      /// <returns>True if help file is  loaded , otherwise false</returns>
      internal bool IsLoaded(string helpFilePath)
      {

         // The help file is reloaded only when the path differs by ordinal comparison; the first
         // call always loads, because _helpFilePath starts as null.
         if (string.CompareOrdinal(_helpFilePath, helpFilePath) != 0)
         {
            // The path is recorded before loading, so a load that fails is not tried again for the
            // same path.
            _helpFilePath = helpFilePath;
            try
            {
               // A new dictionary is used on every reload, so entries from an earlier help file
               // never remain.
               _helpData = new Dictionary<string, ItemHelpData>();
               using (CompoundStorage helpFile = new CompoundStorage(_helpFilePath, ""))
               {
                  helpFile.Save(_helpData);
               }
            }
            catch { }
         }//else same help file no need to load again
         // This returns true even when loading failed; callers get an empty or partial index
         // instead of an error.
         return true;
      }
      #endregion
      #region TryGetDataForItem
      /// <summary>
      /// To gets help data for item
      /// </summary>
      /// <param name="itemPath">The item path</param>
      /// <param name="itemName">The item name</param>
      /// <param name="title">The title</param>
      /// <param name="summary">The summary</param>
      /// <param name="topic">The topic</param>
      /// <returns>True if help data for item,otherwise false</returns>
      internal bool TryGetDataForItem(string itemPath, string itemName, out string title, out string summary, out string topic)
      {
         string key = DesignerExpreesionItemHelpProvider.ItemHelpData.CreateKey(itemPath, itemName);
         return TryGetData(key, out title, out summary, out topic);
      }
      #endregion
      #region TryGetDataForRootItem
      /// <summary>
      /// To try gets data for root item
      /// </summary>
      /// <param name="itemName">The item name</param>
      /// <param name="title">The title</param>
      /// <param name="summary">The summary</param>
      /// <param name="topic">The topic</param>
      /// <returns>True if root item data, otherwise false</returns>
      internal bool TryGetDataForRootItem(string itemName, out string title, out string summary, out string topic)
      {
         // Root items use the bare name, normalized the same way CreateKey does: spaces removed
         // and upper-cased invariantly, so "Report Settings" becomes "REPORTSETTINGS".
         string key = itemName.Replace(" ", "").ToUpperInvariant();
         return TryGetData(key, out title, out summary, out topic);
      }
      #endregion
      #region Try Getdata
      /// <summary>
      /// To try Get data
      /// </summary>
      /// <param name="key">The key</param>
      /// <param name="title">The title</param>
      /// <param name="summary">The summary</param>
      /// <param name="topic">The topic</param>
      /// <returns>True if title,summary and topic sucessfully returning ,otherwise false</returns>
      private bool TryGetData(string key, out string title, out string summary, out string topic)
      {
         // _helpData is null until IsLoaded has run once, so IsLoaded must be called before any
         // lookup.
         if (_helpData.ContainsKey(key))
         {
            ItemHelpData itemData = _helpData[key];
            title = itemData.Title;
            summary = itemData.Summary;
            topic = itemData.Topic;
            return true;
         }
         title = null;
         summary = null;
         topic = null;
         return false;
      }
      #endregion
      /// <summary>
      /// COM doc class
      /// </summary>
      public class CompoundStorage : IDisposable
      {
         #region Private Variables
         private const int StgmShareExclusive = 0x10;
         private const int StgmShareDenyWrite = 0x20;
         private const int StgtyStorage = 1;
         private const int StgtyStream = 2;
         private IStorage _storage;
         private string _name;
         private string _path;
         private List<CompoundStorage> _storages = new List<CompoundStorage>();
         private List<CompoundStream> _streams = new List<CompoundStream>();
         #endregion
         #region Constructor
         /// <summary>
         /// Constructor for Compound Storage
         /// </summary>
         /// <param name="name">The name</param>
         /// <param name="path">The path</param>
         public CompoundStorage(string name, string path)
         {
            // The ITStorage COM object opens the compiled help file as a structured storage; the
            // name argument is the file path.
            ITStorage tStorage = (ITStorage)new ITStorageClass();// COM object created.
            _name = name;
            _path = path;
            // The file is opened with deny-write sharing so other readers are still allowed; a
            // failure here throws out of the constructor.
            _storage = (tStorage.StgOpenStorage(_name, IntPtr.Zero, StgmShareDenyWrite, IntPtr.Zero, 0));
            // Load recursively opens every sub-storage and stream up front, so the whole tree is
            // held open until Dispose.
            Load();
         }

         /// <summary>
         /// Constructor for CompoundStorage
         /// </summary>
         /// <param name="name">The name</param>
         /// <param name="path">The path</param>
         /// <param name="storage">The storage</param>
         private CompoundStorage(string name, string path, IStorage storage)
         {
            _name = name;
            _path = path;
            _storage = storage;
            Load();
         }
         #endregion
         #region Load
         /// <summary>
         /// To load the expression item storage
         /// </summary>
         private void Load()
         {
            STATSTG stat;
            IEnumSTATSTG enumStat = null;
            _storage.EnumElements(0, IntPtr.Zero, 0, out enumStat);
            enumStat.Reset();
            int pceltFetched = 0;

            // Next returns 0 only while an element was fetched, so the loop ends at the end of the
            // enumeration.
            while (enumStat.Next(1, out stat, out pceltFetched) == 0)
            {
               string name = stat.pwcsName;              
                if (stat.type == StgtyStorage)
                  _storages.Add(new CompoundStorage(name, _path + "\\" + name, _storage.OpenStorage(name, IntPtr.Zero, StgmShareExclusive, IntPtr.Zero, 0)));
                else if (stat.type == StgtyStream)
                  _streams.Add(new CompoundStream(name, _path + "\\" + name, _storage.OpenStream(name, IntPtr.Zero, StgmShareExclusive, 0)));
            }
         }
         #endregion
         #region Storages 
         /// <summary>
         /// Gets Storages
         /// </summary>
         public List<CompoundStorage> Storages
         {
            get
            {
               return _storages;
            }
         }
         #endregion

         #region Streams
         /// <summary>
         /// Gets Streams
         /// </summary>
         public List<CompoundStream> Streams
         {
            get
            {
               return _streams;
            }
         }
         #endregion
         #region Name
         /// <summary>
         /// Gets Name
         /// </summary>
         public string Name
         {
            get
            {
               return _name;
            }
         }
         #endregion
         #region Path
         /// <summary>
         /// Get Path
         /// </summary>
         public string Path
         {
            get
            {
               return _path;
            }
         }
         #endregion
         #region Save
         /// <summary>
         /// To Save expression help data in compound storage
         /// </summary>
         /// <param name="helpData">The help</param>
         public void Save(Dictionary<string, ItemHelpData> helpData)
         {
            // Streams at this level are indexed before sub-storages; with duplicate keys, this
            // order decides which entry throws from Add.
            foreach (CompoundStream stream in _streams)
            {
               stream.Save(helpData);
            }
            foreach (CompoundStorage storage in _storages)
            {
               storage.Save(helpData);
            }
         }
         #endregion
         #region IDisposable Members
         /// <summary>
         /// To free storages and streams memory
         /// </summary>
         public void Dispose()
         {
            // Children are disposed first; this storage's own IStorage reference is released last.
            foreach (CompoundStorage storage in _storages)
            {
               storage.Dispose();
            }

            _storages.Clear();

            foreach (CompoundStream stream in _streams)
            {
               stream.Close();
            }

            _streams.Clear();

            if (_storage != null)
            {
               Marshal.ReleaseComObject(_storage);
               _storage = null;
            }
         }
         #endregion
      }
      /// <summary>
      /// Class for compound stream
      /// </summary>
      #region CompoundStream
      //COM stream class    
      public class CompoundStream : ComStream
      {
         #region Private Variables
         private string _name;
         private string _path;
         #endregion
         #region Constuctor
         /// <summary>
         /// Constructor for CompoundStream
         /// </summary>
         /// <param name="name">The name</param>
         /// <param name="path">The path</param>
         /// <param name="stream">The stream</param>
         internal CompoundStream(string name, string path, IStream stream)
            : base(stream)
         {
            _name = name;
            _path = path;
         }
         #endregion
         #region Name
         /// <summary>
         /// Gets Name
         /// </summary>
         public string Name
         {
            get
            {
               return _name;
            }
         }
         #endregion
         #region Path
         /// <summary>
         /// Gets Path
         /// </summary>
         public string Path
         {
            get
            {
               return _path;
            }
         }
         #endregion
         #region Save
         /// <summary>
         /// To save data in compound stream
         /// </summary>
         /// <param name="helpData">The help data</param>
         public void Save(Dictionary<string, ItemHelpData> helpData)
         {
            // This throws if the stream is already closed, for example after a Dispose.
            if (this.IStream == null)
            {
               throw new ObjectDisposedException("IStream");
            }
            string baseDir = "\\Designer\\ExpressionEditor\\";
            // Only pages under \Designer\ExpressionEditor\ whose path ends in "htm" are indexed;
            // every other stream in the help file is skipped without being read.
            if (_path.StartsWith(baseDir) && _path.EndsWith("htm"))
            {
               // The stream is read as Windows-1252 unless a byte order mark is found, in which
               // case StreamReader switches to the marked encoding.
               using (StreamReader reader = new StreamReader(this, DesignerExpreesionItemHelpProvider._windows1252Encoding, true))
               {
                  string contents = reader.ReadToEnd();
                  string title;
                  string summary;
                  if (DesignerExpreesionItemHelpProvider.ItemHelpData.TryUnpackContents(contents, out title, out summary))
                  {
                     string section;
                     // A path with no recognised section folder falls through to the path-based
                     // key below instead of a section+title key.
                     if (null != DesignerExpreesionItemHelpProvider.ItemHelpData.GetSectionFromPath(_path))
                     {
                        if (DesignerExpreesionItemHelpProvider.ItemHelpData.GetSectionFromPath(_path) == "Operators")
                        {
                           section = DesignerExpreesionItemHelpProvider.ItemHelpData.GetSectionFromPath(_path);
                           DesignerExpreesionItemHelpProvider.ItemHelpData.UnpackOperatorHelp(section, _path, contents, helpData);
                           // Besides the per-operator keys, the operators page itself is stored
                           // under the bare section name, so TryGetDataForRootItem("Operators")
                           // finds it.
                           helpData.Add(section.ToUpperInvariant(), new ItemHelpData(_path, title, summary));
                        }
                        else if (DesignerExpreesionItemHelpProvider._sectionOverridesMap.ContainsKey(title))
                        {
                           // "Parameters (name)" maps to two sections, so this loop adds two keys
                           // for that page: PARAMETERS+PARAMETERS(NAME) and
                           // SHAREDPARAMETERS+PARAMETERS(NAME).
                           foreach (string refSection in DesignerExpreesionItemHelpProvider._sectionOverridesMap[title])
                           {
                              string key = DesignerExpreesionItemHelpProvider.ItemHelpData.CreateKey(refSection, title);
                              helpData.Add(key, new ItemHelpData(_path, title, summary));
                           }
                        }
                        else
                        {
                           section = DesignerExpreesionItemHelpProvider.ItemHelpData.GetSectionFromPath(_path);
                           string key = DesignerExpreesionItemHelpProvider.ItemHelpData.CreateKey(section, title);
                           helpData.Add(key, new ItemHelpData(_path, title, summary));
                        }
                     }
                     else
                     {
                        // Example: "\Designer\ExpressionEditor\Fields.htm" becomes "Fields",
                        // stored as "FIELDS", which is the form TryGetDataForRootItem builds from
                        // an item name.
                        string pathTrim = _path.Substring(baseDir.Length);
                        // LastIndexOf is safe here because the EndsWith("htm") check above passed;
                        // a path ending in "htm" without a dot would give -1 and throw, and the
                        // catch in IsLoaded would stop loading.
                        string key = pathTrim.Substring(0, pathTrim.LastIndexOf(".htm"));
                        // A file named only ".htm" directly under the base folder gives an empty
                        // key and is skipped.
                        if (!string.IsNullOrEmpty(key))
                        {
                           // Dictionary.Add throws on a duplicate key, and so do the other Add
                           // calls in this method; the throw ends the whole load, leaving whatever
                           // was indexed before it.
                           helpData.Add(key.ToUpperInvariant(), new ItemHelpData(_path, title, summary));
                        }
                     }
                  }
               }
            }
         }
         #endregion
      }
      #endregion
   }
   #endregion
}
