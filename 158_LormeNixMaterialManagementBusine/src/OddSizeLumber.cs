/*
 * Represents lumber cut down from a parent wood material to smaller undersize dimensions, with
 * optional treatment and camber. Two internal constructors take the parent object, store the
 * undersizes and call UpdateIdNameAndSize, which derives the name and size text and generates the
 * ID. A third constructor rebuilds the lumber from stored values, including its parent ID. Many
 * properties, such as species, grade, density and manufacture sizes, are read from ParentLumber,
 * so they need the parent to be present in _parentMaterials. The static DeriveSize, DeriveName and
 * RemoveSize helpers format the size text and remove the size from the parent's name.
 */
using System;
using System.Data.SqlTypes;
using System.Text.RegularExpressions;
using LormeNix.Foundation.Units;
using UnitFormatters = LormeNix.Foundation.Units.UnitFormatters;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.Resources;
using System.Collections.Generic;

namespace LormeNix.MaterialManagement.BusinessEntities
{
  [Serializable]
  public sealed class OddSizeLumber : Material, IOddSizeLumber
  {
    private string _size;
    private float _widthUndersize;
    private float _depthUndersize;
    private float _nominalWidthUndersize;
    private float _nominalDepthUndersize;

    /// <summary>
    /// Kept in step with ParentLumber by its setter, and set directly by the storage constructor.
    /// </summary>
    private Guid _parentLumberId;

    private readonly OddSizeTreatmentType _treatmentType;
    private readonly string _treatmentCode;
    private readonly bool _isCambered;
    private readonly float _camberRadius;

    [Associate(true)]
    private readonly EntityCollection<IMaterial> _parentMaterials = new EntityCollection<IMaterial>();

    #region Constructor

    /// <summary>
    /// Default Constructor is required for serialization
    /// </summary>
    public OddSizeLumber()
    { }

    /// <summary>
    /// ParentLumber is assigned first because the name, size and ID derivation below read it and
    /// _parentLumberId. The category field is written directly, so the key rebuild in the base
    /// setter is skipped; Key rebuilds later once _id no longer matches the cached key.
    /// </summary>
    internal OddSizeLumber(IWoodMaterial parentLumber, float depthUndersize, float widthUndersize, float nominalDepthUndersize, float nominalWidthUndersize, Guid materialCategoriesId, OddSizeTreatmentType treatmentType, string treatmentCode, bool isCambered, float camberRadius)
    {
      ParentLumber = parentLumber;
      // Lumber built from a parent is always user-defined.
      _isUserDefined = true;
      _depthUndersize = depthUndersize;
      _widthUndersize = widthUndersize;
      _nominalDepthUndersize = nominalDepthUndersize;
      _nominalWidthUndersize = nominalWidthUndersize;
      _materialCategoriesId = materialCategoriesId;
      _treatmentType = treatmentType;
      _treatmentCode = treatmentCode;
      _isCambered = isCambered;
      _camberRadius = camberRadius;

      UpdateIdNameAndSize();
    }

    /// <summary>
    /// Runs the full constructor first, which generates an ID, and then replaces that ID only when
    /// a non-empty newId is given.
    /// </summary>
    internal OddSizeLumber(Guid newId, IWoodMaterial parentLumber, float depthUndersize, float widthUndersize, float nominalDepthUndersize, float nominalWidthUndersize, Guid materialCategoriesId, OddSizeTreatmentType treatmentType, string treatmentCode, bool isCambered, float camberRadius) : this(parentLumber, depthUndersize, widthUndersize, nominalDepthUndersize, nominalWidthUndersize, materialCategoriesId, treatmentType, treatmentCode, isCambered, camberRadius)
    {
      if (newId != Guid.Empty)
      {
        _id = newId;
      }
    }

    /// <summary>
    /// Loads stored data: the name and size arrive ready-made, and the parent is known only by its
    /// ID. _parentMaterials stays empty, so ParentLumber returns null and the properties that read
    /// it fail until a parent is added.
    /// </summary>
    internal OddSizeLumber(Guid materialsId, string name, string description, string alias, Guid? imagesID, object image, Guid parentLumberId, string size, float depthUndersize, float widthUndersize, float nominalDepthUndersize, float nominalWidthUndersize, Guid materialCategoriesId, bool isObsolete, SqlBinary timestamp, OddSizeTreatmentType treatmentType, string treatmentCode, bool isCambered, float camberRadius)
      : base(materialsId, materialCategoriesId, name, description, alias, string.Empty, imagesID, image, false, true, isObsolete, timestamp)
    {
      _size = size;
      _parentLumberId = parentLumberId;
      _depthUndersize = depthUndersize;
      _widthUndersize = widthUndersize;
      _nominalDepthUndersize = nominalDepthUndersize;
      _nominalWidthUndersize = nominalWidthUndersize;
      _treatmentType = treatmentType;
      _treatmentCode = treatmentCode;
      _isCambered = isCambered;
      _camberRadius = camberRadius;
    }

    #endregion // Constructor

    #region Public Properties

    public override MaterialClassType MaterialClassType
    {
      get { return MaterialClassType.OddSizeLumber; }
    }

    /// <summary>
    /// Identifier of lumber material from which this odd size material is derived
    /// </summary>
    public Guid ParentLumberId
    {
      get { return _parentLumberId; }
    }

    /// <summary>
    /// Lumber material from which this odd size material is derived.
    /// </summary>
    internal IWoodMaterial ParentLumber
    {
      get { return _parentMaterials.Count > 0 ? (IWoodMaterial)_parentMaterials[0] : null; }
      // The value must not be null, because its Id is read after the list has been refilled.
      set
      {
        IWoodMaterial lumberMaterial = value;
        _parentMaterials.Clear();
        _parentMaterials.Add(lumberMaterial);
        _parentLumberId = lumberMaterial.Id;
      }
    }
    internal float NominalDepthUndersize
    {
      get { return _nominalDepthUndersize; }
    }

    internal float NominalWidthUndersize
    {
      get { return _nominalWidthUndersize; }
    }

    public OddSizeTreatmentType TreatmentType
    {
      get { return _treatmentType; }
    }

    public string TreatmentCode
    {
      get { return _treatmentCode; }
    }

    public bool IsCambered
    {
      get { return _isCambered; }
    }

    public float CamberRadius
    {
      get { return _camberRadius; }
    }



    /// <summary>
    /// Width undersize (floating point in [0,∞]])
    /// </summary>
    public float WidthUndersize
    {
      get { return _widthUndersize; }
      internal set { _widthUndersize = value; }
    }

    /// <summary>
    /// Depth undersize (floating point in [0,∞]])
    /// </summary>
    public float DepthUndersize
    {
      get { return _depthUndersize; }
      internal set { _depthUndersize = value; }
    }

    /// <summary>
    /// Nominal size of original material (string)
    /// </summary>
    public string ParentSize
    {
      get { return ParentLumber.Size; }
    }

    /// <summary>
    /// Condition of original material (string)
    /// </summary>
    public string Condition
    {
      get { return ParentLumber.Condition; }
    }

    /// <summary>
    /// Long name of species of original material (string). Species long name is stored in material item Series
    /// </summary>
    public string SpeciesLongName
    {
      get { return ParentLumber.Series; }
    }

    /// <summary>
    /// Species code (string)
    /// </summary>
    public string Species
    {
      get { return ParentLumber.Species; }
    }

    /// <summary>
    /// Species long name of odd size material
    /// </summary>
    string IHasSeries.Series
    {
      get { return SpeciesLongName; }
    }


    /// <summary>
    /// Grade of original material (string)
    /// </summary>
    public string Grade
    {
      get { return ParentLumber.Grade; }
    }

    /// <summary>
    /// Nominal Size of odd size material (string)
    /// </summary>
    public string Size
    {
      get { return _size; }
    }

    /// <summary>
    /// Treatment of original material (string)
    /// </summary>
    public string Treatment
    {
      get { return ParentLumber.Treatment; }
    }

    /// <summary>
    /// Density of original material
    /// </summary>
    public float Density
    {
      get { return ParentLumber.Density; }
    }

    /// <summary>
    /// The design usage of original material
    /// </summary>
    public DesignUsage DesignUsage
    {
      get { return ParentLumber.DesignUsage; }
    }

    /// <summary>
    /// Maximum length of original material (floating point in [0,∞]])
    /// </summary>
    public float MaxLength
    {
      get { return ParentLumber.MaxLength; }
    }

    /// <summary>
    /// Determine whether material can be rotated 90 degrees (bool)
    /// </summary>
    public bool CanBeRotated
    {
      get { return ParentLumber.CanBeRotated; }
    }

    public IList<IMaterial> ParentMaterials
    {
      // Returns a new list that holds the same parent references, so adding to or removing from it
      // does not change the internal collection.
      get { return new List<IMaterial>(_parentMaterials); }
    }

    /// <summary>
    /// Get base material
    /// </summary>
    /// <returns>Base Material (IMaterial)</returns>
    public IMaterial BaseMaterial()
    {
      // Follows the parent's own BaseMaterial, so a chain of parents resolves to the innermost
      // material.
      return ParentLumber.BaseMaterial();
    }

    /// <summary>
    /// Width of odd size material (floating point in [0,∞]])
    /// </summary>
    public float Width
    {
      get { return WidthUndersize; }
    }

    /// <summary>
    /// Depth of odd size material (floating point in [0,∞]])
    /// </summary>
    public float Depth
    {
      get { return DepthUndersize; }
    }

    /// <summary>
    /// Nominal width of odd size material (floating point in [0,∞]])
    /// </summary>
    public float NominalWidth
    {
      // A positive override wins; zero or a negative value falls back to the parent, so with an
      // override of 0 and a parent nominal of 2 the result is 2.
      get { return (_nominalWidthUndersize > 0) ? _nominalWidthUndersize : ParentLumber.NominalWidth; }
      set { Set(ref _nominalWidthUndersize, value, "NominalWidth"); }
    }

    /// <summary>
    /// Nominal depth of odd size material (floating point in [0,∞]])
    /// </summary>
    public float NominalDepth
    {
      get { return (_nominalDepthUndersize > 0) ? _nominalDepthUndersize : ParentLumber.NominalDepth; }
      set { Set(ref _nominalDepthUndersize, value, "NominalDepth"); }
    }

    public float DesignWidth
    {
      // Takes the smaller of the two values, so a parent design width of 1.5 and an undersize of
      // 1.25 gives 1.25.
      get { return Math.Min(ParentLumber.DesignWidth, WidthUndersize); }
    }

    public float DesignDepth
    {
      get { return Math.Min(ParentLumber.DesignDepth, DepthUndersize); }
    }

    public float ManufactureWidth
    {
      get { return ParentLumber.ManufactureWidth; }
    }

    public float ManufactureDepth
    {
      get { return ParentLumber.ManufactureDepth; }
    }
    #endregion // Public Properties

    #region Public Methods

    #region General Quries

    /// <summary>
    /// Derive the nominal size from the undersize widths.
    /// </summary>
    private string DeriveSize()
    {
      // With no parent, all four parent values stay 0 before being passed on.
      float parentWidth = 0;
      float parentDepth = 0;
      float parentNominalWidth = 0;
      float parentNominalDepth = 0;

      IWoodMaterial parentLumber = ParentLumber;
      if (parentLumber != null)
      {
        parentWidth = parentLumber.Width;
        parentDepth = parentLumber.Depth;
        parentNominalWidth = parentLumber.NominalWidth;
        parentNominalDepth = parentLumber.NominalDepth;
      }

      return DeriveSize(WidthUndersize, DepthUndersize, parentWidth, parentDepth, parentNominalWidth, parentNominalDepth);
    }

    internal static string DeriveSize(float oddWidth, float oddDepth, float parentWidth, float parentDepth, float parentNominalWidth, float parentNominalDepth)
    {
      return DeriveSize(oddWidth, oddDepth, parentWidth, parentDepth, parentNominalWidth, parentNominalDepth, false);
    }

    /// <summary>
    /// The odd values are deliberately crossed into oWidth and oDepth, and the format arguments
    /// cross them back, so the output reads width first and depth second. In imperial units, when
    /// both dimensions are within 9/32 inch of the parent, the parent's nominal sizes replace the
    /// actual ones. For example, a 1.5x3.5 parent with nominal 2x4, cut to 1.5x3.25, gives "2x4",
    /// while a cut to 1.5x3.0 shows the converted actual sizes.
    /// </summary>
    private static string DeriveSize(float oddWidth, float oddDepth, float parentWidth, float parentDepth, float parentNominalWidth, float parentNominalDepth, bool useInName)
    {
      ExternalUnit<LengthMeasurementUnit> units;
      float oWidth = oddDepth;
      float oDepth = oddWidth;
      string format = "{0}x{1}";

      if (!UnitsAPI.Instance.CurrentUnitScheme.Metric)
      {
        var formatter2 = UnitsAPI.Instance.CreateCustomFormat<UnitFormatters.FISUnitFormatter>("{1}{|»}-{2:/16}");
        units = new ExternalUnit<LengthMeasurementUnit>("OddSizeLumber",
                                                        LengthMeasurementUnit.Inch, formatter2);

        //Up to nine thirty-seconds difference in width and depth uses the parent nominals
        if (Math.Abs(parentDepth - oddDepth) <= .28125f && Math.Abs(parentWidth - oddWidth) <= .28125f)
        {
          // Only in the imperial within-tolerance case does a name use an uppercase X separator;
          // every other result uses a lowercase x.
          if (useInName)
          {
            format = "{0}X{1}";
          }
          
          oWidth = parentNominalDepth;
          oDepth = parentNominalWidth;
        }
      }
      else
      {
        // Metric schemes use the scheme's "Small" length unit and never substitute the parent's
        // nominal sizes.
        units = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LengthMeasurementUnit>("Small");
      }

      return String.Format(format, UnitsAPI.ConvertToExternal(oDepth, units), UnitsAPI.ConvertToExternal(oWidth, units));
    }

    private string DeriveName()
    {
      string parentName = null;
      float parentWidth = 0;
      float parentDepth = 0;
      float parentNominalWidth = 0;
      float parentNominalDepth = 0;

      // As in the size derivation, a missing parent leaves a null name and zero dimensions.
      IWoodMaterial parentLumebr = ParentLumber;
      if (parentLumebr != null)
      {
        parentName = parentLumebr.OriginalName;
        parentWidth = parentLumebr.Width;
        parentDepth = parentLumebr.Depth;
        parentNominalWidth = parentLumebr.NominalWidth;
        parentNominalDepth = parentLumebr.NominalDepth;
      }

      return DeriveName(parentName, WidthUndersize, DepthUndersize, parentWidth, parentDepth, parentNominalWidth, parentNominalDepth);
    }

    internal static string DeriveName(string parentName, float oddWidth, float oddDepth, float parentWidth, float parentDepth, float parentNominalWidth, float parentNominalDepth)
    {
      var originalName = RemoveSize(parentName);

      // The name is the derived size followed by the parent's name with its size removed, for
      // example a size of "2x4" and "SPF #2" give "2x4 SPF #2".
      return string.Format("{0} {1}", DeriveSize(oddWidth, oddDepth, parentWidth, parentDepth, parentNominalWidth, parentNominalDepth, true), originalName);
    }

    public static string RemoveSize(string materialName)
    {
      // Use AU specific size removal rule for the Challenger dataset, otherwise use default size removal rule
      var removeSizeRegex = LormeNixProductInformation.Instance.Dataset == DatasetType.Challenger ? _removeSizeRegexAU : _removeSizeRegex;
      // A space is appended so that a size at the end of the name can still match the trailing
      // space in the default pattern. Only the first match is replaced and the result is trimmed:
      // "2x4 SPF #2" becomes "SPF #2". A null name returns an empty string.
      return materialName != null ? removeSizeRegex.Replace(materialName + " ", " ", 1).Trim() : string.Empty;
    }
    #endregion // General Queries

    #region General Commands

    public void UpdateIdNameAndSize()
    {
      // Name and size are derived from the current parent and undersizes, and the ID from the
      // parent ID, undersizes, treatment type and camber flag; the treatment code and camber
      // radius are not passed to the ID generator.
      _name = DeriveName();
      _size = DeriveSize();
      _id = OddSizeMaterialHelper.GenerateOddSizeId(_parentLumberId, _widthUndersize, _depthUndersize, _treatmentType, _isCambered);
    }

    #endregion // General Commands
    #endregion // Public Methods

    #region Constants & Read-only Fields
    /// <summary>
    /// Matches a run of digits, dots, commas, spaces, slashes, quotes, apostrophes or hyphens, so
    /// fractional imperial text such as 1-1/2" fits.
    /// </summary>
    private static readonly string _dimensionPattern = @"[\d\.\, /\""\'\-]+";
    /// <summary>
    /// The default pattern is a dimension, then x or X, then a dimension, then a space.
    /// </summary>
    private static readonly Regex _removeSizeRegex = new Regex(_dimensionPattern + "[xX]"
                                                               + _dimensionPattern + " ");
    private static readonly Regex _removeSizeRegexAU = new Regex(@"[\d]+[xX][\d]+");
    #endregion // Constants & Read-only Fields
  }
}
