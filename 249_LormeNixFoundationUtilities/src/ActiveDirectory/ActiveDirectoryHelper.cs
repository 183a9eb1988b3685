using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Text;
using LormeNix.Foundation.Utilities.Exceptions;
using LormeNix.Foundation.Utilities.Win32;

namespace LormeNix.Foundation.Utilities.ActiveDirectory
{
  /// <summary>
  /// Class providing a bunch of helper functions around the .Net System.DirectoryServices assembly
  /// </summary>
  public static class ActiveDirectoryHelper
  {
    #region Constants
    /// <summary>
    /// Attribute name that is read into the property list like any other but never copied onto an
    /// ADEntry; ObjectType is set from the schema class name instead.
    /// </summary>
    private const string _specialName = "objectclass";
    /// <summary>
    /// NetGetJoinInformation reports success with a return value of zero; any other value leaves
    /// the result null.
    /// </summary>
    private const int _netGetJoinInformationSuccessCode = 0;
    /// <summary>
    /// Network logon type passed to LogonUser, used here only to check the credentials.
    /// </summary>
    private const int _logonTypeNetwork = 3;
    #endregion

    #region Member Variables
    /// <summary>
    /// Filled once by the static constructor and only read afterwards, so every search loads and
    /// copies the same set of attributes.
    /// </summary>
    private static List<ADAttribute> _directoryAttributes = new List<ADAttribute>();
    #endregion

    #region Constructors
    /// <summary>
    /// Must run before any search, because both the properties to load and the property setters
    /// come from the ADAttribute markers on ADEntry.
    /// </summary>
    static ActiveDirectoryHelper()
    {
      CollectADProperties(typeof(ADEntry));
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Only the first ADAttribute on each public property is taken; properties without one are
    /// ignored. The LDAP name is copied from Name, so ADPropertyName always matches the name given
    /// in the marker.
    /// </summary>
    private static void CollectADProperties(Type objectToCollectFrom)
    {
      foreach (var propertyInfo in objectToCollectFrom.GetProperties())
      {
        object[] customAttributes = propertyInfo.GetCustomAttributes(typeof(ADAttribute), false);
        if (customAttributes.Length != 0)
        {
          ADAttribute adAttribute = (ADAttribute)customAttributes[0];

          adAttribute.PropertyInfo = propertyInfo;
          adAttribute.PropertyType = propertyInfo.PropertyType;
          adAttribute.ADPropertyName = adAttribute.Name;

          _directoryAttributes.Add(adAttribute);
        }
      }
    }

    /// <summary>
    /// Builds the object-type part of the filter. User alone gives the person filter that leaves
    /// out contacts; User together with Group wraps it as (|(&amp;...)(objectcategory=group)). Any
    /// value without the User flag, Unknown included, falls back to the group filter.
    /// </summary>
    private static string MakeLDAPStringForObjectTypes(EObjectCategories objectCategory)
    {
      StringBuilder stringBuilder = new StringBuilder();

      // should we search for users
      if (objectCategory.HasFlag(EObjectCategories.User))
      {
        stringBuilder.Append("(&(objectcategory=user)(objectclass=person)(!(objectclass=contact)))");

        // if so should we also search for groups
        if (objectCategory.HasFlag(EObjectCategories.Group))
        {
          // The OR prefix must go in front of the user clause and the closing bracket after the
          // group clause, otherwise the filter is unbalanced.
          stringBuilder.Insert(0, "(|");
          stringBuilder.Append("(objectcategory=group))");
        }
      }
      // we should search for only groups (not users)
      else
      {
        stringBuilder.Append("(objectcategory=group)");
      }

      return stringBuilder.ToString();
    }

    private static List<ADEntry> GetUsersAndGroups(string domainDN, string filter)
    {
      using (DirectoryEntry searchRoot = new DirectoryEntry(domainDN))
      using (DirectorySearcher directorySearcher = new DirectorySearcher())
      {
        directorySearcher.SearchRoot = searchRoot;
        directorySearcher.Filter = filter;
        directorySearcher.SearchScope = SearchScope.Subtree;

        // only load the properties that we need
        foreach (var attribute in _directoryAttributes)
        {
          // Restricting the loaded properties to the marked ones keeps each result small;
          // FillADEntry looks for nothing else.
          directorySearcher.PropertiesToLoad.Add(attribute.ADPropertyName);
        }

        using (SearchResultCollection searchResults = directorySearcher.FindAll())
        {
          List<ADEntry> adEntries = new List<ADEntry>();
          foreach (SearchResult searchResult in searchResults)
          {
            ADEntry entry = new ADEntry();
            adEntries.Add(entry);
            // Set before FillADEntry, so a loaded distinguishedname value overwrites the path when
            // it is present.
            entry.DistinguishedName = searchResult.Path;
            FillADEntry(entry, searchResult.Properties);
            // Guid and SchemaClassName are read from the entry object rather than from the result
            // properties. Each result opens its own DirectoryEntry, which is disposed straight
            // after.
            using (DirectoryEntry resultEntry = searchResult.GetDirectoryEntry())
            {
              entry.Guid = resultEntry.Guid;
              // A schema class name that matches no EObjectClass member, compared without regard
              // to case, becomes Unknown.
              entry.ObjectType = EnumHelper.Parse( resultEntry.SchemaClassName, EObjectClass.Unknown, true );
            }
          }

          return adEntries;
        }
      }
    }

    /// <summary>
    /// Copies only the first value of each attribute and only when it is a string; values of other
    /// types and the objectclass attribute are skipped, so those properties keep their defaults.
    /// </summary>
    private static void FillADEntry(ADEntry entry, ResultPropertyCollection resultPropertyCollection)
    {
      foreach (ADAttribute directoryAttribute in _directoryAttributes)
      {
        // load the property if it has one
        if (resultPropertyCollection.Contains(directoryAttribute.ADPropertyName))
        {
          string strValue = resultPropertyCollection[directoryAttribute.ADPropertyName][0] as string;
          if (strValue != null && directoryAttribute.ADPropertyName != _specialName)
          {
            // set property value
            directoryAttribute.PropertyInfo.SetValue(entry, strValue, null);
          }
        }
      }
    }

    /// <summary>
    /// Same copy rules as the search-result overload, applied to the properties of a bound
    /// DirectoryEntry.
    /// </summary>
    private static void FillADEntry(ADEntry entry, PropertyCollection propertyCollection)
    {
      foreach (ADAttribute directoryAttribute in _directoryAttributes)
      {
        // load the property if it has one
        if (propertyCollection.Contains(directoryAttribute.ADPropertyName))
        {
          string strValue = propertyCollection[directoryAttribute.ADPropertyName][0] as string;
          if (strValue != null && directoryAttribute.ADPropertyName != _specialName)
          {
            // set property value
            directoryAttribute.PropertyInfo.SetValue(entry, strValue, null);
          }
        }
      }
    }

    /// <summary>
    /// Escapes the characters that have a special meaning in an LDAP search filter
    /// </summary>
    /// <param name="value">The value to escape</param>
    /// <returns>The escaped value</returns>
    private static string EscapeLdapFilterValue(string value)
    {
      // Each filter metacharacter becomes a backslash and two hex digits, so user text can only
      // match literally. Example: "a*(b" becomes "a\2a\28b".
      StringBuilder stringBuilder = new StringBuilder();
      foreach (char character in value)
      {
        switch (character)
        {
          case '\\':
            stringBuilder.Append("\\5c");
            break;
          case '*':
            stringBuilder.Append("\\2a");
            break;
          case '(':
            stringBuilder.Append("\\28");
            break;
          case ')':
            stringBuilder.Append("\\29");
            break;
          case '\0':
            stringBuilder.Append("\\00");
            break;
          default:
            stringBuilder.Append(character);
            break;
        }
      }
      return stringBuilder.ToString();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Gets the directory information for the specified user
    /// </summary>
    /// <param name="username">The name of the user to check for</param>
    /// <param name="domainName">The name of the domain the user is associated with</param>
    /// <returns>Directory entry for the user null otherwise</returns>
    public static ADEntry GetUserADEntry(string username, string domainName)
    {
      // A null domainName is accepted, because the lookup always runs against CurrentDomainName.
      if(username == null)
      {
        throw new ArgumentNullException("username");
      }

      ADEntry entry = null;
      using (DirectoryEntry directoryEntry = ActiveDirectoryHelper.GetUserDirectoryEntry(username, domainName))
      {
        if (directoryEntry != null)
        {
          entry = new ADEntry();
          entry.DistinguishedName = directoryEntry.Path;
          FillADEntry(entry, directoryEntry.Properties);

          entry.Guid = directoryEntry.Guid;
          entry.ObjectType = EnumHelper.Parse(directoryEntry.SchemaClassName, EObjectClass.Unknown, true);
        }
      }
      
      return entry;
    }

    /// <summary>
    /// Gets the user from the current domain
    /// </summary>
    /// <param name="username">The name of the user to check for</param>
    /// <param name="domainName">The name of the domain the user is associated with</param>
    /// <returns>Directory entry for the user null otherwise</returns>
    public static DirectoryEntry GetUserDirectoryEntry(string username, string domainName)
    {
      if (username == null)
      {
        throw new ArgumentNullException("username");
      }

      DirectoryEntry directoryEntry = null;
      try
      {
        // The search always runs in the current domain; the domainName argument is not used.
        using (DirectoryEntry searchEntry = new DirectoryEntry("LDAP://" + CurrentDomainName))
        using (DirectorySearcher directorySearcher = new DirectorySearcher(searchEntry))
        {
          directorySearcher.SearchScope = SearchScope.Subtree;
          // The name is escaped so that characters like '*' or ')' cannot widen or break the
          // filter.
          directorySearcher.Filter = "(SAMAccountName=" + EscapeLdapFilterValue(username) + ")";
          SearchResult searchResult = directorySearcher.FindOne();

          if (searchResult != null)
          {
            // The caller owns the returned DirectoryEntry and has to dispose it.
            directoryEntry = searchResult.GetDirectoryEntry();
          }
        }
      }
      catch (Exception)
      {
        
      }

      // Null when the account is not found and also when the directory cannot be reached, since
      // every exception is caught above.
      return directoryEntry;
    }

    /// <summary>
    /// Tries to validate the logon credentials 
    /// </summary>
    /// <param name="domainName">Name of the domain.</param>
    /// <param name="userName">Name of the user.</param>
    /// <param name="password">Password for the userName</param>
    /// <returns></returns>
    private static bool ValidateUser(string domainName, string userName, SecureString password)
    {
      // Win32 specific APIs do not work with the SecureString class
      // so we must extract the password into a BSTR
      IntPtr passwordPtr = Marshal.SecureStringToBSTR(password);

      // Marshal a null terminated BSTR string (our password) into a .NET string representation
      string pwd = string.Empty;

      try
      {
        // Converted in its own try block, so the unmanaged copy is zeroed and freed even if the
        // conversion throws.
        pwd = Marshal.PtrToStringBSTR(passwordPtr);
      }
      finally
      {
        // Zero out unmanaged memory that held the password
        if (IntPtr.Zero != passwordPtr)
          Marshal.ZeroFreeBSTR(passwordPtr);
      }

      // LogonUser validates the credentials; the returned user token is not needed.
      bool isValid = Win32API.LogonUser(userName, domainName, pwd, 
          _logonTypeNetwork,
          (int)ELogonProvider.LOGON32_PROVIDER_DEFAULT, out IntPtr token);

      // The token only exists when the logon succeeded, and it is closed at once so the handle
      // does not leak.
      if (isValid)
      {
        Win32API.CloseHandle(token);
      }

      return isValid;
    }
    #endregion




    #region Static Property Functions

    /// <summary>
    /// The name of the current domain
    /// </summary>
    private static readonly Lazy<string> _domainName = new Lazy<string>(() =>
    {
      // Resolved once, on first use, and then cached for the process lifetime. A failure is cached
      // too, as an empty string.
      string domainName = null;

      try
      {
        domainName = System.DirectoryServices.ActiveDirectory.Domain.GetCurrentDomain().Name;
      }
      catch
      {
        // domainName stays null and an empty name is returned
      }
      return domainName ?? string.Empty;
    });

    public static string CurrentDomainName
    {
      get { return _domainName.Value; }
    }

    /// <summary>
    /// Gets the joined (Windows Domain or WorkGroup).
    /// </summary>
    /// <param name="isJoinedToDomain">true if joined to a domain; false if joined to a workgroup; null if not joined to a windows machine (Unix, Mac, etc)</param>
    /// <returns></returns>
    public static string GetJoinedDomainOrWorkgroupName(out bool? isJoinedToDomain)
    {
      // Stays null when the call fails or the machine is neither in a domain nor in a workgroup;
      // in that case isJoinedToDomain stays null as well.
      string result = null;
      IntPtr bufPtr = IntPtr.Zero;
      NetJoinStatus nativeBufferType = NetJoinStatus.NetSetupUnknownStatus;
      isJoinedToDomain = null;

      try
      {
        // A null server name asks about the local machine.
        if (Win32API.NetGetJoinInformation(null, out bufPtr, out nativeBufferType) == _netGetJoinInformationSuccessCode)
        {
          if (nativeBufferType == NetJoinStatus.NetSetupDomainName || nativeBufferType == NetJoinStatus.NetSetupWorkgroupName)
          {
            result = Marshal.PtrToStringAuto(bufPtr);
            isJoinedToDomain = nativeBufferType == NetJoinStatus.NetSetupDomainName;
          }
        }
      }
      finally
      {
        // The buffer belongs to the network API and has to be released with NetApiBufferFree, even
        // when the status was not usable.
        if (bufPtr != IntPtr.Zero)
        {
          Win32API.NetApiBufferFree(bufPtr);
        }
      }

      return result;
    }

    /// <summary>
    /// Looks up the NetBIOS name of the forest's partitions through RootDSE. Only the first
    /// matching crossRef is returned, and any failure, or no match at all, gives an empty string.
    /// </summary>
    public static string GetCurrentNetBIOSDomainName()
    {
      try
      {
        string configNC;
        using (DirectoryEntry rootDSE = new DirectoryEntry("LDAP://RootDSE"))
        {
          configNC = rootDSE.Properties["configurationNamingContext"].Value.ToString();
        }

        using (DirectoryEntry searchRoot = new DirectoryEntry("LDAP://CN=Partitions," + configNC))
        using (DirectorySearcher searcher = new DirectorySearcher(searchRoot))
        {
          // crossRef entries with systemFlags 3 are the ones whose nETBIOSName is wanted here.
          searcher.Filter = "(&(objectclass=crossRef)(systemflags=3))";
          searcher.PropertiesToLoad.Add("nETBIOSName");

          using (SearchResultCollection searchResults = searcher.FindAll())
          {
            foreach (object searchResult in searchResults)
            {
              return ((SearchResult)searchResult).Properties["nETBIOSName"][0].ToString();
            }
          }
        }
      }
      catch (Exception)
      {
      }

      return string.Empty;
    }

    #endregion

    #region UserAccount Functions

    /// <summary>
    /// Determines whether the password for the given user name and domain name are correct
    /// </summary>
    /// <param name="domainName"> The name of the domain to check in </param>
    /// <param name="userName"> The name of the user to check up for </param>
    /// <param name="password"> The password to test the correctness of </param>
    /// <returns> true if it is a correct user account otherwise false </returns>
    public static bool DoesUserAccountExist(string domainName, string userName, SecureString password)
    {
      // Despite its name, this overload checks the password through LogonUser and is false for a
      // wrong password even when the account exists.
      return ValidateUser(domainName, userName, password);
    }

    /// <summary>
    /// Determines whether the specified user name is a user of a current domain
    /// </summary>
    /// <param name="userName">The user name to test the existence of</param>
    /// <param name="domainName">The name of the domain to check in</param>
    /// <returns> true if it is a correct user account otherwise false </returns>
    public static bool DoesUserAccountExist(string domainName, string userName)
    {
      // The bound entry is disposed at once; only whether it was found matters.
      using (DirectoryEntry directoryEntry = ActiveDirectoryHelper.GetUserDirectoryEntry(userName, domainName))
      {
        return directoryEntry != null;
      }
    }

    /// <summary>
    /// Determines whether the specified user name is a user of a current domain
    /// </summary>
    /// <param name="userName">The user name to test the existence of</param>
    /// <returns> true if it is a correct user account otherwise false </returns>
    public static bool DoesUserAccountExist(string userName)
    {
      // Environment.UserDomainName is passed along, but the lookup itself searches the current
      // domain.
      return DoesUserAccountExist(Environment.UserDomainName, userName);
    }

    #endregion

    #region Specialized Object Functions

    /// <summary>
    /// Gets the users and/or groups contained in the current domain 
    /// (NOTE: if you need to specify a different domain name there exists an overloaded method)
    /// </summary>
    /// <param name="objectType">The type of objects to retrieve from AD (combine EObjectCategories.User and EObjectCategories.Group to retrieve Users and Groups)</param>
    /// <param name="contains">Return only the result that contain the given string</param>
    /// <returns>All the matching entries in the domain</returns>
    public static List<ADEntry> GetADEntries(EObjectCategories objectType, string contains = null)
    {
      return GetADEntries(ActiveDirectoryHelper.CurrentDomainName, objectType, contains);
    }

    /// <summary>
    /// Gets the users and/or groups contained in the given domain
    /// </summary>
    /// <param name="domainName">Domain to retrieve objects for</param>
    /// <param name="objectType">The type of objects to retrieve from AD (combine EObjectCategories.User and EObjectCategories.Group to retrieve Users and Groups)</param>
    /// <param name="contains">Return only the result that contain the given string</param>
    /// <returns>All the matching entries in the given domain</returns>
    public static List<ADEntry> GetADEntries(string domainName, EObjectCategories objectType, string contains = null)
    {
      if (string.IsNullOrEmpty(domainName))
      {
        throw new ArgumentNullOrEmptyException("domainName");
      }

      // Refused up front because MakeLDAPStringForObjectTypes would treat Unknown as a group
      // search.
      if (objectType == EObjectCategories.Unknown)
      {
        throw new ArgumentException("objectType has to be provided, it cannot be Unknown");
      }

      // "contains"
      if (contains == null)
      {
        // With an empty value the filter becomes cn=*, which matches any entry that has a cn.
        contains = string.Empty;
      }
      else if (contains.Length > 0)
      {
        // Example: "ab" becomes cn=*ab*, a case-insensitive substring match on cn. The text is
        // escaped first so that a '*' inside it is matched literally.
        contains = EscapeLdapFilterValue(contains) + "*";
      }

      // LDAP search filter for users and/or groups
      string ldapString = MakeLDAPStringForObjectTypes(objectType);
      // Set cn to contains
      ldapString = string.Format("(&{0}(cn=*{1}))", ldapString, contains);

      return GetUsersAndGroups("LDAP://" + domainName, ldapString);
    }

    /// <summary>
    /// Gets the groups that the user belongs to or is a member of
    /// Works for groups as well (returns the groups the parent group is a member of)
    /// </summary>
    /// <param name="username">The name of the user to check for</param>
    /// <param name="domainName">The name of the domain the user is associated with</param>
    /// <param name="groupDirectoryEntries">List of groups containing the user</param>
    /// <returns>true if it was able to connect to AD to get the information;otherwise false</returns>
    public static bool TryGetUserGroupMembership(string username, string domainName, out IList<DirectoryEntry> groupDirectoryEntries)
    {
      // Initialised before the try block, so the out value is an empty list whenever nothing is
      // found or the lookup fails.
      groupDirectoryEntries = new List<DirectoryEntry>();
      bool result = false;
      try
      {
        using (DirectoryEntry userDirectoryEntry = ActiveDirectoryHelper.GetUserDirectoryEntry(username, domainName))
        {
          if (userDirectoryEntry != null)
          {
            groupDirectoryEntries = GetUserGroupMembershipIncludingNestedGroups(userDirectoryEntry);
          }
        }
        // True also when the user was not found; it only means the directory could be queried, and
        // an unknown user gives an empty list.
        result = true;
      }
      catch (Exception)
      {
      }

      return result;
    }

    /// <summary>
    /// Gets all groups the entry is a member of, including nested groups.
    /// The SIDs from the tokenGroups attribute are turned into LDAP filters
    /// and each matching group is searched for in the directory.
    /// </summary>
    /// <param name="userDirectoryEntry"></param>
    /// <returns></returns>
    private static IList<DirectoryEntry> GetUserGroupMembershipIncludingNestedGroups( DirectoryEntry userDirectoryEntry)
    {
      // The caller owns and must dispose every DirectoryEntry in the returned list. The searcher
      // has no SearchRoot, so it searches from the default domain of the current context.
      List<DirectoryEntry> groupDirectoryEntries = new List<DirectoryEntry>();
      using (var directorySearcher = new DirectorySearcher())
      {
        directorySearcher.PropertiesToLoad.Add("distinguishedName");

        // tokenGroups is a constructed attribute and has to be requested explicitly before it can be
        // read from Properties.
        userDirectoryEntry.RefreshCache(new string[] { "tokengroups" });
        // Runs one search per SID. A user without a tokengroups value gives an empty list.
        foreach (byte[] resultBytes in userDirectoryEntry.Properties["tokengroups"])
        {
          string SIDFilter = BuildFilterOctetString(resultBytes);
          directorySearcher.Filter = "(&(objectcategory=group)(objectsid=" + SIDFilter + "))";

          using (var results = directorySearcher.FindAll())
          {
            foreach (SearchResult DN in results)
            {
              groupDirectoryEntries.Add(DN.GetDirectoryEntry());
            }
          }
        }
      }


      return groupDirectoryEntries;
    }


    /// <summary>
    /// Converts a byte array to an LDAP octet string search filter. 
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns></returns>
    private static String BuildFilterOctetString(byte[] bytes)
    {
      // Each byte becomes "\XX" in uppercase hex, the escaped octet-string form used to match
      // binary attributes. Example: bytes 01 05 give "\01\05".
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < bytes.Length; i++)
      {
        sb.AppendFormat("\\{0}", bytes[i].ToString("X2"));
      }
      return sb.ToString();
    }


    #endregion
  }
}
