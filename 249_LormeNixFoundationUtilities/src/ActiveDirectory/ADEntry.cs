/*
 * Holds one object read from Active Directory: user or group details, its GUID, its object class
 * and a readable location path. Each string property carries an ADAttribute naming its LDAP
 * attribute. ActiveDirectoryHelper reads those tags by reflection, asks the directory for exactly
 * those attributes and writes string values through the setters. The setters raise change
 * notifications via the base class. Guid and ObjectType are set separately, from the directory
 * entry itself.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
#endregion

namespace LormeNix.Foundation.Utilities.ActiveDirectory
{
  public class ADEntry : ObservableObject
  {
    #region Variables

    private Guid _guid;
    private string _distinguishedName;
    /// <summary>
    /// Strings start empty, so attributes missing from a result read as empty rather than null.
    /// </summary>
    private string _name = string.Empty;
    private string _displayName = string.Empty;
    private string _department = string.Empty;
    private string _title = string.Empty;
    private string _emailAddress = string.Empty;
    private string _description = string.Empty;
    /// <summary>
    /// LoginName and DistinguishedName start out null, unlike the other strings; Location treats
    /// a null _distinguishedName as empty.
    /// </summary>
    private string _loginName;
    private EObjectClass _objectType;
    #endregion

    #region Properties
    public Guid Guid
    {
      get { return _guid; }

      internal set { Set(ref _guid, value); }
    }

    /// <summary>
    /// The helper first sets this to the result's LDAP path, then overwrites it with the
    /// distinguishedname attribute when that comes back as a string.
    /// </summary>
    [ADAttribute("distinguishedname")]
    public string DistinguishedName
    {
      get { return _distinguishedName; }

      internal set { SetProperty(ref _distinguishedName, value); }
    }

    [ADAttribute("name")]
    public string Name
    {
      get { return _name; }

      // Internal setters here and on mail and description leave these filled only by the assembly;
      // DisplayName, Department, Title and LoginName can be set by callers.
      internal set { SetProperty(ref _name, value); }
    }

    [ADAttribute("displayname")]
    public string DisplayName
    {
      get { return _displayName; }

      set { SetProperty(ref _displayName, value); }
    }

    [ADAttribute("department")]
    public string Department
    {
      get { return _department; }

      set { SetProperty(ref _department, value); }
    }

    [ADAttribute("title")]
    public string Title
    {
      get { return _title; }

      set { SetProperty(ref _title, value); }
    }

    [ADAttribute("mail")]
    public string EmailAddress
    {
      get { return _emailAddress; }

      internal set { SetProperty(ref _emailAddress, value); }
    }

    [ADAttribute("description")]
    public string Description
    {
      get { return _description; }

      internal set { SetProperty(ref _description, value); }
    }

    [ADAttribute("samaccountname")]
    public string LoginName
    {
      get { return _loginName; }

      set { SetProperty(ref _loginName, value); }
    }

    public string Location
    {
      get
      {
        if (string.IsNullOrEmpty(_distinguishedName))
        {
          return string.Empty;
        }

        StringBuilder location = new StringBuilder();
        string[] splitLocation = _distinguishedName.Split(',');

        // this should never be null but just to be overly cautious
        if (splitLocation == null)
        {
          return location.ToString();
        }
        
        // build location string
        for (int loop = 0; loop < splitLocation.Length; loop++)
        {
          if (splitLocation[loop].ToLower().StartsWith("dc"))
          {
            // Substring(3) strips the three-character "DC=" prefix, matched case-insensitively
            // above.
            location.Append(splitLocation[loop].Substring(3) + ".");
          }
        }

        if (location.Length != 0)
        {
          location.Replace('.', '/', location.Length - 1, 1);
        }

        // Stops before index 0, so the object's own first component never appears in the location.
        for (int loop = splitLocation.Length - 1; loop > 0; loop--)
        {
          if (splitLocation[loop].ToLower().StartsWith("ou"))
          {
            location.Append(splitLocation[loop].Substring(3) + "/");
          }
        }

        if (location.Length != 0)
        {
          location.Remove(location.Length - 1, 1);
        }

        return location.ToString();
      }
    }

    /// <summary>
    /// FillADEntry skips objectclass, so this comes from the entry's schema class name, falling
    /// back to Unknown.
    /// </summary>
    [ADAttribute("objectclass")]
    public EObjectClass ObjectType
    {
      get { return _objectType; }

      // Assigns without raising PropertyChanged, unlike the other setters.
      internal set { _objectType = value; }
    }

    /// <summary>
    /// CallerMemberName supplies the calling property's name when none is passed.
    /// </summary>
    protected void SetProperty(ref EObjectClass original, EObjectClass newValue, [CallerMemberName]string propertyName = "")
    {
      if (original != newValue)
			{
        original = newValue;
        OnPropertyChanged(propertyName);
      }
    }
    #endregion
  }
}
