using System;
using System.Drawing;
using LormeNix.Reporting.BusinessManagers;

namespace LormeNix.Reporting.UI.WinFormsUI
{
  /// <summary>
  /// Base class for winform controls that need to bind to report CLR UI objects.
  /// Is immutable.
  /// </summary>
  public abstract class BaseUIDescriptor
  {
    /// <summary>
    /// Set only in the constructor and exposed read-only, so a descriptor cannot change after it is
    /// built.
    /// </summary>
    private Guid _id;
    private string _name;
    private string _description;
    private Image _image;
    private Type _type;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="id">Description ID</param>
    /// <param name="name">Description name</param>
    /// <param name="description">Description description</param>
    /// <param name="thumbnailBytes">Description Bytes</param>
    protected BaseUIDescriptor(
      Guid id, 
      string name, 
      string description, 
      byte[] thumbnailBytes,
      Type type)
    {
      _id = id;
      _name = name;
      _description = description;
      // The thumbnail bytes are turned into a GDI image once, at construction. The category
      // constructors pass null when a category has no shared image.
      _image = WinFormsImageHelper.LookupGdiImage(thumbnailBytes);
      _type = type;
    }

    /// <summary>
    /// Return wrapped type name
    /// </summary>
    public string WrappedType
    {
      // This is the runtime type's short name, e.g. "SchemeCategory" or "ReportDefinitionCategory"
      // for category descriptors.
      get { return _type.Name; }
    }

    /// <summary>
    /// Return Id
    /// </summary>
    public Guid Id
    {
      get { return _id; }
    }

    /// <summary>
    /// Return Name
    /// </summary>
    public string Name
    {
      get { return _name; }
    }

    /// <summary>
    /// Return description
    /// </summary>
    public string Description
    {
      get { return _description; }
    }

    /// <summary>
    /// Return UI image
    /// </summary>
    public Image Image
    {
      get { return _image; }
    }
  }
}
