namespace IWshRuntimeLibrary {
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// Embedded interop type matched to the COM interface by this GUID, and called through
    /// IDispatch by dispatch id. Changing the GUID or dispatch ids breaks the match with the
    /// scripting runtime.
    /// </summary>
    [TypeIdentifierAttribute()]
    [System.Reflection.DefaultMemberAttribute("FullName")]
    [GuidAttribute("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport()]
    public interface IWshShortcut {
        
        #region Methods
        /// <summary>
        /// Property changes on the shortcut are only written out when Save is called; setting them
        /// alone changes nothing on disk.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2001)]
        void Save();
        #endregion
        
        #region Properties
        /// <summary>
        /// Dispatch id 0 marks the default member, which is why DefaultMemberAttribute names
        /// FullName; it is read-only here.
        /// </summary>
        [DispIdAttribute(0)]
        string FullName {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(0)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// Strings cross as BSTR in both directions; the dispatch id must stay identical on the
        /// property and both accessors.
        /// </summary>
        [DispIdAttribute(1000)]
        string Arguments {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1000)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1000)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }
        
        [DispIdAttribute(1005)]
        string TargetPath {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1005)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1005)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Passed through as a raw integer with no marshalling attribute; no range is enforced
        /// here.
        /// </summary>
        [DispIdAttribute(1006)] 
        int WindowStyle {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1006)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1006)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1007)]
        string WorkingDirectory {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1007)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1007)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }
        #endregion
    }
    
    /// <summary>
    /// The scripting runtime's shell object (Windows Script Host, COM class WshShell). Only
    /// CreateShortcut is called here; it goes through IDispatch by its dispatch id, so no vtable
    /// layout of IWshShell3 has to be matched. "new WshShell()" creates the COM class named by
    /// CoClass (WshShellClass); outside Windows that creation fails, as it does on a machine
    /// without the scripting runtime.
    /// </summary>
    [GuidAttribute("41904400-BE18-11D3-A28B-00104BD35090")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [CoClassAttribute(typeof(WshShellClass))]
    [ComImport()]
    public interface WshShell {
        
        /// <summary>
        /// Opens the shortcut at PathLink (an existing .lnk is loaded, a new path gives an empty
        /// shortcut); returned as IDispatch and cast to IWshShortcut by the callers. Nothing is
        /// written until the shortcut's Save is called.
        /// </summary>
        [DispIdAttribute(1002)]
        [return: MarshalAsAttribute(UnmanagedType.IDispatch)]
        object CreateShortcut([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string PathLink);
    }
    
    /// <summary>
    /// The COM class behind WshShell (CLSID of WScript.Shell).
    /// </summary>
    [GuidAttribute("72C24DD5-D70A-438B-8A42-98424B88AFB8")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComImport()]
    public class WshShellClass {
    }
}
