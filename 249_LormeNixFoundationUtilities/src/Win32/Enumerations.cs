using System;

namespace LormeNix.Foundation.Utilities.Win32
{
  /// <summary>
  /// Specifies enumeration attributes for a folder object returned by the OLE <see cref="Win32API.SHBrowseForFolderA( ref BROWSEINFO)"/> function
  /// </summary>
  [Flags]
  public enum BrowsingInfoFlags: uint
  {
    /// <summary>
    /// Only returns file system directories. If the user selects folders that are not part of the file system, the OK button is grayed. 
    /// </summary>
    BIF_RETURNONLYFSDIRS =0x00000001,
    /// <summary>
    /// Dont go below domain level in tree view. 
    /// </summary>
    BIF_DONTGOBELOWDOMAIN =0x00000002,
    /// <summary>
    /// Include a status area in the dialog box. The callback function can set the status text by sending messages to the dialog box.
    /// </summary>
    BIF_STATUSTEXT =0x00000004,
    /// <summary>
    /// Only return file system ancestors. If a user selects anything other than a file system ancestor, the OK button is grayed. 
    /// </summary>
    BIF_RETURNFSANCESTORS =0x00000008,
    /// <summary>
    /// Include an edit control in the browse dialog box that allows the user to type the name of an item. 
    /// </summary>
    BIF_EDITBOX =0x00000010,
    /// <summary>
    /// If the user types an invalid name into the edit box, the browse dialog box will call the application's BrowseCallbackProc with the BFFM_VALIDATEFAILED message. This flag is ignored if BIF_EDITBOX is not specified.
    /// </summary>
    BIF_VALIDATE =0x00000020,
    /// <summary>
    /// Use the new user interface, a larger dialog box that can be resized. In Windows client versions, a BIF_NEWDIALOGSTYLE shell folder name list can be all ANSI characters or all Unicode (A-Z) characters, but it cannot be a combination of both. If both ANSI and Unicode names from the same list live side by side the combination will be blocked (appear empty). The same issue occurs if Unicode RGB characters are combined with ANSI characters. <para/>NOTE: Windows Vista and later have a new method for displaying folder names; see Autocomplete for Folder Names and Path Names.
    /// </summary>
    BIF_NEWDIALOGSTYLE =0x00000040,
    /// <summary>
    /// Use the new user interface, including an edit box. Combination of <see cref="BIF_NEWDIALOGSTYLE"/> and <see cref="BIF_EDITBOX"/>.
    /// </summary>
    BIF_USENEWUI = 0x00000050,
    /// <summary>
    /// Version 4.71. The browse dialog box can display URLs.
    /// </summary>
    BIF_BROWSEINCLUDEURLS = 0x00000080,
    /// <summary>
    /// When combined with <see cref="BIF_NEWDIALOGSTYLE"/>, adds a usage hint to the dialog box in place of the edit box.
    /// </summary>
    BIF_UAHINT = 0x00000100,
    /// <summary>
    /// Version 4.71. The browse dialog box will not have a New Folder button. 
    /// </summary>
    BIF_NONEWFOLDERBUTTON = 0x00000200,
    /// <summary>
    /// When the selected item is a shortcut, the shortcut itself is returned instead of its target.
    /// </summary>
    BIF_NOTRANSLATETARGETS = 0x00000400,
    /// <summary>
    /// The browse dialog box can display shares on remote servers.
    /// <para/>
    /// Windows Vista. <see cref="BIF_BROWSEFORCOMPUTER"/> and <see cref="BIF_BROWSEFORPRINTER"/> are no longer ignored when specified together.
    /// </summary>
    BIF_BROWSEFORCOMPUTER = 0x00001000,
    /// <summary>
    /// The browse dialog box can display sharable devices on remote systems.
    /// <para/>
    /// It is best to use this flag only with <see cref="BIF_NEWDIALOGSTYLE"/>, as the non-new-UI dialog box cannot retrieve printer icons asynchronously, and the data type and print to the printer properties are not available.
    /// <para/>
    /// Windows Vista. <see cref="BIF_BROWSEFORCOMPUTER"/> and <see cref="BIF_BROWSEFORPRINTER"/> are no longer ignored when specified together.
    /// </summary>
    BIF_BROWSEFORPRINTER = 0x00002000,
    /// <summary>
    /// The browse dialog box can display files as well as folders.
    /// </summary>
    BIF_BROWSEINCLUDEFILES = 0x00004000,
    /// <summary>
    /// The browse dialog box can display sharable resources on remote systems. It is intended for applications that want to expose remote shares on a local system. The <see cref="BIF_NEWDIALOGSTYLE"/> flag must also be set.
    /// </summary>
    BIF_SHAREABLE = 0x00008000,
    /// <summary>
    /// Windows 7 and later. Windows XP: Not supported. The browsing dialog will include junction points that represent file system locations in addition to normal junctions. For example, points to user profile locations like Documents and Music instead of their underlying file system nodes.
    /// </summary>
    BIF_BROWSEFILEJUNCTIONS = 0x00010000
  };

  /// <summary>
  /// Values passed as the logon provider argument of LogonUser.
  /// </summary>
  public enum ELogonProvider
  {
    /// <summary>
    /// Zero tells LogonUser to pick the system's standard provider.
    /// </summary>
    LOGON32_PROVIDER_DEFAULT = 0
  }

  /// <summary>
  /// Join states reported by NetGetJoinInformation. The members rely on implicit numbering, so they
  /// must stay in this order to keep their values 0 to 3.
  /// </summary>
  public enum NetJoinStatus
  {
    NetSetupUnknownStatus = 0,
    NetSetupUnjoined,
    /// <summary>
    /// Reported when the returned buffer holds a workgroup name.
    /// </summary>
    NetSetupWorkgroupName,
    /// <summary>
    /// Reported when the returned buffer holds a domain name.
    /// </summary>
    NetSetupDomainName
  }
}
