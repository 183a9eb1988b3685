namespace IWshRuntimeLibrary {
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// Embedded interop type matched to the COM interface by this GUID. Changing the GUID, member
    /// order or dispatch ids breaks the match with the scripting runtime.
    /// </summary>
    [TypeIdentifierAttribute()]
    [System.Reflection.DefaultMemberAttribute("FullName")]
    [GuidAttribute("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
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
}
