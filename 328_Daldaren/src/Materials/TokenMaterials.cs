/*
 * Plain data holders for material records: an abstract base with identity, naming, categories,
 * inventory, rotation, display and actual size values, extended by a lumber class and by a
 * rectangular class that a joist class extends further. Every value sits behind a public get/set
 * property with no validation, so any caller can change any field after construction. Each
 * concrete class has a short constructor that fills its own fields with zeros, empty strings or
 * fixed enum defaults, a full constructor that takes every value in a fixed order, and a copy
 * constructor that chains through the base copy constructors.
 */
using System;
using System.Drawing;

using LormeNix.Materials.API;

namespace Daldaren.Materials
{

	#region Implementation of TokenMaterial

	/// <summary>
	/// Abstract base holding the fields every material record shares; its public constructors run
	/// only from a derived class's constructor chain.
	/// </summary>
	public abstract class TokenMaterial : ITokenMaterial
	{
		/// <summary>
		/// The copy constructor copies this value, so a copy and its source report the same
		/// MaterialID.
		/// </summary>
		private Guid									_materialID;
		private string								_name;
		private string								_alternateID;
		/// <summary>
		/// Shares whatever collection the full constructor or setter was given; only the copy
		/// constructor builds its own collection.
		/// </summary>
		private MaterialApplicationCategoryCollection		_applicationCategories;
		private bool									_inInventory;
		/// <summary>
		/// Stored flag only; nothing in these classes rotates a material or checks this before
		/// doing so.
		/// </summary>
		private bool									_canBeRotated;
		private bool									_notDisplayed;
		/// <summary>
		/// Actual sizes are independent of the nominal sizes on TokenDimensionLumber; no conversion
		/// or check ties them together.
		/// </summary>
		private float									_actualWidth;
		private float									_actualDepth;

		public Guid MaterialID
		{
			get { return this._materialID; }
			set { this._materialID = value; }
		}
		public string Name
		{
			get { return this._name; }
			set { this._name = value; }
		}
		public string AlternateID
		{
			get { return this._alternateID; }
			set { this._alternateID = value; }
		}
		/// <summary>
		/// The setter stores the given reference, so later changes the caller makes to that
		/// collection show through here.
		/// </summary>
		public MaterialApplicationCategoryCollection ApplicationCategories
		{
			get	{ return this._applicationCategories; }
			set	{ this._applicationCategories = value; }
		}
		public bool InInventory
		{
			get	{ return this._inInventory; }
			set	{ this._inInventory = value; }
		}
		public bool CanBeRotated
		{
			get { return this._canBeRotated; }
			set { this._canBeRotated = value; }
		}
    public bool NotDisplayed
    {
      get { return this._notDisplayed; }
      set { this._notDisplayed = value; }
    }
    public float ActualWidth
		{
			get	{ return _actualWidth; }
			set	{ _actualWidth = value; }
		}
		public float ActualDepth
		{
			get	{ return _actualDepth; }
			set	{ _actualDepth = value; }
		}

    /// <summary>
    /// Stores every argument as given with no null or range checks; a null name, alternate ID or
    /// category collection is kept as null.
    /// </summary>
    public TokenMaterial(Guid materialID, string name, string alternateID, MaterialApplicationCategoryCollection applicationCategories,
    bool inInventory, bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth)
    {
      _materialID = materialID;
      _name = name;
      _alternateID = alternateID;
      _applicationCategories = applicationCategories;
      _inInventory = inInventory;
      _canBeRotated = canBeRotated;
      _notDisplayed = notDisplayed;
      _actualWidth = actualWidth;
      _actualDepth = actualDepth;
    }
    /// <summary>
    /// Builds a separate category collection for the copy, so adding or removing categories on the
    /// copy leaves the source's list unchanged; string fields are shared, which is harmless because
    /// strings are immutable.
    /// </summary>
    public TokenMaterial(TokenMaterial tokenMaterial)
    {
      _materialID = tokenMaterial._materialID;
      _name = tokenMaterial._name;
      _alternateID = tokenMaterial._alternateID;
      _applicationCategories = new MaterialApplicationCategoryCollection();
      // AddRange copies the source's entries at this moment; later changes to the source's
      // categories do not reach the copy.
      _applicationCategories.AddRange(tokenMaterial._applicationCategories);
      _inInventory = tokenMaterial._inInventory;
      _canBeRotated = tokenMaterial._canBeRotated;
      _notDisplayed = tokenMaterial._notDisplayed;
      _actualWidth = tokenMaterial._actualWidth;
      _actualDepth = tokenMaterial._actualDepth;
    }
	}

	#endregion

	#region Implementation of TokenDimensionLumber

	/// <summary>
	/// Lumber record adding nominal sizes, species, grade, condition and treatment text, strength
	/// and stiffness values, density and two integer group numbers to the shared fields.
	/// </summary>
	public class TokenDimensionLumber : TokenMaterial, ITokenDimensionLumber, IMaterialDensity
	{
		private float		_nominalWidth;
		private float		_nominalDepth;
		/// <summary>
		/// Long and short species names are stored separately; nothing keeps them consistent with
		/// each other.
		/// </summary>
		private string	_speciesLong;
		private string	_speciesShort;
		/// <summary>
		/// Grade, condition and treatment are free text here, whereas TokenRectangularEWP keeps its
		/// treatment as an EWPTreatment enum.
		/// </summary>
		private string	_grade;
		private string	_condition;
		private string	_treatment;
		/// <summary>
		/// Strength values are stored as given, with no unit conversion or bounds in this class.
		/// </summary>
		private float		_bending;
		private float		_tension;
		private float		_density;
		private float		_parallelCompression;
		private float		_perpendicularCompression;
		private float		_shear;
		private float		_e50;
		private float		_g05;
		/// <summary>
		/// Plain integers with no range check; the short constructor sets both to 0.
		/// </summary>
		private int			_woodGroup;
		private int			_hangerWoodGroup;

		public float NominalWidth
		{
			get { return this._nominalWidth; }
			set { this._nominalWidth = value; }
		}
		public float NominalDepth
		{
			get { return this._nominalDepth; }
			set { this._nominalDepth = value; }
		}
		public string SpeciesLong
		{
			get { return this._speciesLong; }
			set { this._speciesLong = value; }
		}
		public string SpeciesShort
		{
			get { return this._speciesShort; }
			set { this._speciesShort = value; }
		}
		public string Grade
		{
			get	{ return this._grade; }
			set	{ this._grade = value; }
		}
		public string Condition
		{
			get { return this._condition; }
			set { this._condition = value; }
		}
		public string Treatment
		{
			get	{ return this._treatment; }
			set	{ this._treatment = value; }
		}
		public float Bending
		{
			get	{ return this._bending; }
			set	{ this._bending = value; }
		}
		public float Tension
		{
			get { return this._tension; }
			set { this._tension = value; }
		}
    public float Density
    {
      get { return this._density; }
      set { this._density = value; }
    }
		public float ParallelCompression
		{
			get { return this._parallelCompression; }
			set { this._parallelCompression = value; }
		}
		public float PerpendicularCompression
		{
			get { return this._perpendicularCompression; }
			set { this._perpendicularCompression = value; }
		}
		public float Shear
		{
			get	{ return this._shear; }
			set	{ this._shear = value; }
		}
		public float E50
		{
			get { return this._e50; }
			set { this._e50 = value; }
		}
		public float G05
		{
			get { return this._g05; }
			set { this._g05 = value; }
		}
		public int WoodGroup
		{
			get { return this._woodGroup; }
			set { this._woodGroup = value; }
		}
		public int HangerWoodGroup
		{
			get { return this._hangerWoodGroup; }
			set { this._hangerWoodGroup = value; }
		}

    /// <summary>
    /// Short form: sets every lumber value to 0 or to an empty string rather than null, so readers
    /// of SpeciesLong, Grade and the other text properties get a non-null string until a setter is
    /// called.
    /// </summary>
    public TokenDimensionLumber(Guid materialID, string name, string alternateID, MaterialApplicationCategoryCollection applicationCategories,
    bool inInventory, bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth)
      : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed, actualWidth, actualDepth)
    {
      _nominalWidth = 0f;
      _nominalDepth = 0f;
      _speciesLong = "";
      _speciesShort = "";
      _grade = "";
      _condition = "";
      _treatment = "";
      _bending = 0f;
      _tension = 0f;
      _density = 0f;
      _parallelCompression = 0f;
      _perpendicularCompression = 0f;
      _shear = 0f;
      _e50 = 0f;
      _g05 = 0f;
      _woodGroup = 0;
      _hangerWoodGroup = 0;
    }
    /// <summary>
    /// Full form: the nine shared values, then seventeen lumber values in a fixed order. Many
    /// neighbouring parameters are floats, so swapping two of them, such as bending and tension,
    /// compiles and is stored without complaint.
    /// </summary>
    public TokenDimensionLumber(Guid materialID, string name, string alternateID, MaterialApplicationCategoryCollection applicationCategories,
    bool inInventory, bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth,
    float nominalWidth, float nominalDepth, string speciesLong, string speciesShort, string grade, string condition, string treatment,
    float bending, float tension, float density, float parallelCompression, float perpendicularCompression, float shear,
    float e50, float g05, int woodGroup, int hangerWoodGroup)
      : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed, actualWidth, actualDepth)
    {
      _nominalWidth = nominalWidth;
      _nominalDepth = nominalDepth;
      _speciesLong = speciesLong;
      _speciesShort = speciesShort;
      _grade = grade;
      _condition = condition;
      _treatment = treatment;
      _bending = bending;
      _tension = tension;
      _density = density;
      _parallelCompression = parallelCompression;
      _perpendicularCompression = perpendicularCompression;
      _shear = shear;
      _e50 = e50;
      _g05 = g05;
      _woodGroup = woodGroup;
      _hangerWoodGroup = hangerWoodGroup;
    }
    /// <summary>
    /// The base copy constructor runs first and gives the copy its own category collection; every
    /// lumber field is then copied from the source.
    /// </summary>
    public TokenDimensionLumber(TokenDimensionLumber tokenDimensionLumber)
      : base(tokenDimensionLumber)
    {
      _nominalWidth = tokenDimensionLumber._nominalWidth;
      _nominalDepth = tokenDimensionLumber._nominalDepth;
      _speciesLong = tokenDimensionLumber._speciesLong;
      _speciesShort = tokenDimensionLumber._speciesShort;
      _grade = tokenDimensionLumber._grade;
      _condition = tokenDimensionLumber._condition;
      _treatment = tokenDimensionLumber._treatment;
      _bending = tokenDimensionLumber._bending;
      _tension = tokenDimensionLumber._tension;
      _density = tokenDimensionLumber._density;
      _parallelCompression = tokenDimensionLumber._parallelCompression;
      _perpendicularCompression = tokenDimensionLumber._perpendicularCompression;
      _shear = tokenDimensionLumber._shear;
      _e50 = tokenDimensionLumber._e50;
      _g05 = tokenDimensionLumber._g05;
      _woodGroup = tokenDimensionLumber._woodGroup;
      _hangerWoodGroup = tokenDimensionLumber._hangerWoodGroup;
    }
	}

	#endregion

	#region Implementation of TokenRectangularEWP

	/// <summary>
	/// Rectangular record adding category, region, type, orientation, series, weight, treatment,
	/// loading, reaction and length values; TokenJoistEWP derives from it.
	/// </summary>
	public class TokenRectangularEWP : TokenMaterial, ITokenRectangularEWP, IMaterialWeight
	{
		private EWPCategory		_category;
		private EWPRegion		_region;
		/// <summary>
		/// Held as a long, unlike ProductType, which is an int.
		/// </summary>
		private long				_typeID;
		private EWPOrientation	_orientation;
		private string				_series;
		private float				_productWeight;
		private EWPTreatment		_treatment;
		private float				_maxLoading;
		private int					_productType;
		private float				_accessoryLoading;
		/// <summary>
		/// The LSD and ASD variants of each reaction are separate fields; nothing in this class
		/// derives one from the other.
		/// </summary>
		private float				_intermReacLongBearNoWebStiffLSD;
		private float				_intermReacLongBearNoWebStiffASD;
		private float				_endReacLongBearNoWebStiffLSD;
		private float				_endReacLongBearNoWebStiffASD;
		private float				_endReacShortBearNoWebStiffLSD;
		private float				_endReacShortBearNoWebStiffASD;
		/// <summary>
		/// These two end reactions are stored apart from the NoWebStiff variants above, with no
		/// relation enforced between them.
		/// </summary>
		private float				_endReactionShortBearing;
		private float				_endReactionLongBearing;
		private float				_maxLength;
		/// <summary>
		/// Settable after construction, so a TokenJoistEWP can later be given a category other than
		/// IJoist.
		/// </summary>
		public EWPCategory Category
		{
			get { return this._category; }
			set { this._category = value; }
		}
		public EWPRegion Region
		{
			get { return this._region; }
			set { this._region = value; }
		}
		public long TypeID
		{
			get { return this._typeID; }
			set { this._typeID = value; }
		}
		public EWPOrientation Orientation
		{
			get { return this._orientation; }
			set { this._orientation = value; }
		}
		public string Series
		{
			get { return this._series; }
			set { this._series = value; }
		}
		public float ProductWeight
		{
			get { return this._productWeight; }
			set { this._productWeight = value; }
		}
		public EWPTreatment Treatment
		{
			get { return this._treatment; }
			set { this._treatment = value; }
		}
		public float MaxLoading
		{
			get { return this._maxLoading; }
			set { this._maxLoading = value; }
		}
		public int ProductType
		{
			get	{ return this._productType; }
			set	{ this._productType = value; }
		}
		public float AccessoryLoading
		{
			get	{ return this._accessoryLoading; }
			set	{ this._accessoryLoading = value; }
		}
		public float IntermReacLongBearNoWebStiffLSD
		{
			get	{ return this._intermReacLongBearNoWebStiffLSD; }
			set	{ this._intermReacLongBearNoWebStiffLSD = value; }
		}
		public float IntermReacLongBearNoWebStiffASD
		{
			get	{ return this._intermReacLongBearNoWebStiffASD; }
			set	{ this._intermReacLongBearNoWebStiffASD = value; }
		}
		public float EndReacLongBearNoWebStiffLSD
		{
			get { return this._endReacLongBearNoWebStiffLSD; }
			set { this._endReacLongBearNoWebStiffLSD = value; }
		}
		public float EndReacLongBearNoWebStiffASD
		{
			get { return this._endReacLongBearNoWebStiffASD; }
			set { this._endReacLongBearNoWebStiffASD = value; }
		}
		public float EndReacShortBearNoWebStiffLSD
		{
			get	{ return this._endReacShortBearNoWebStiffLSD; }
			set	{ this._endReacShortBearNoWebStiffLSD = value; }
		}
		public float EndReacShortBearNoWebStiffASD
		{
			get	{ return this._endReacShortBearNoWebStiffASD; }
			set	{ this._endReacShortBearNoWebStiffASD = value; }
		}
		public float EndReactionShortBearing
		{
			get	{ return this._endReactionShortBearing; }
			set	{ this._endReactionShortBearing = value; }
		}
		public float EndReactionLongBearing
		{
			get { return this._endReactionLongBearing; }
			set { this._endReactionLongBearing = value; }
		}
		public float MaxLength
		{
			get	{ return this._maxLength; }
			set	{ this._maxLength = value; }
		}

    /// <summary>
    /// Short form defaults: Category Rectangle, RegionA, NonVertical, EWPTreatment.None, an empty
    /// series and zero for every number. TokenJoistEWP's short constructor runs this first and then
    /// overrides the category.
    /// </summary>
    public TokenRectangularEWP(Guid materialID, string name, string alternateID, MaterialApplicationCategoryCollection applicationCategories,
    bool inInventory, bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth)
      : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed, actualWidth, actualDepth)
    {
      _category = EWPCategory.Rectangle;
      _region = EWPRegion.RegionA;
      _typeID = 0L;
      _orientation = EWPOrientation.NonVertical;
      _series = "";
      _productWeight = 0f;
      _treatment = EWPTreatment.None;
      _maxLoading = 0f;
      _productType = 0;
      _accessoryLoading = 0f;
      _intermReacLongBearNoWebStiffLSD = 0f;
      _intermReacLongBearNoWebStiffASD = 0f;
      _endReacLongBearNoWebStiffLSD = 0f;
      _endReacLongBearNoWebStiffASD = 0f;
      _endReacShortBearNoWebStiffLSD = 0f;
      _endReacShortBearNoWebStiffASD = 0f;
      _endReactionShortBearing = 0f;
      _endReactionLongBearing = 0f;
      _maxLength = 0f;
    }
    /// <summary>
    /// Full form: the nine shared values, then nineteen rectangular values in a fixed order. Most
    /// are floats and the LSD and ASD pairs sit side by side, so a swapped pair compiles and is
    /// stored unnoticed.
    /// </summary>
    public TokenRectangularEWP(Guid materialID, string name, string alternateID, MaterialApplicationCategoryCollection applicationCategories,
    bool inInventory, bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth,
    EWPCategory category, EWPRegion region, long typeID, EWPOrientation orientation, string series, float productWeight, EWPTreatment treatment, float maxLoading,
    int productType, float accessoryLoading, float intermReacLongBearNoWebStiffLSD, float intermReacLongBearNoWebStiffASD,
    float endReacLongBearNoWebStiffLSD, float endReacLongBearNoWebStiffASD, float endReacShortBearNoWebStiffLSD, float endReacShortBearNoWebStiffASD,
    float endReactionShortBearing, float endReactionLongBearing, float maxLength)
      : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed, actualWidth, actualDepth)
    {
      _category = category;
      _region = region;
      _typeID = typeID;
      _orientation = orientation;
      _series = series;
      _productWeight = productWeight;
      _treatment= treatment;
      _maxLoading = maxLoading;
      _productType = productType;
      _accessoryLoading = accessoryLoading;
      _intermReacLongBearNoWebStiffLSD = intermReacLongBearNoWebStiffLSD;
      _intermReacLongBearNoWebStiffASD = intermReacLongBearNoWebStiffASD;
      _endReacLongBearNoWebStiffLSD = endReacLongBearNoWebStiffLSD;
      _endReacLongBearNoWebStiffASD = endReacLongBearNoWebStiffASD;
      _endReacShortBearNoWebStiffLSD = endReacShortBearNoWebStiffLSD;
      _endReacShortBearNoWebStiffASD = endReacShortBearNoWebStiffASD;
      _endReactionShortBearing = endReactionShortBearing;
      _endReactionLongBearing = endReactionLongBearing;
      _maxLength = maxLength;
    }
    /// <summary>
    /// Chains to the TokenMaterial copy constructor for the shared fields, then copies all nineteen
    /// rectangular fields from the source.
    /// </summary>
    public TokenRectangularEWP(TokenRectangularEWP tokenRectangularEWP)
      : base(tokenRectangularEWP)
    {
      _category = tokenRectangularEWP._category;
      _region = tokenRectangularEWP._region;
      _typeID = tokenRectangularEWP._typeID;
      _orientation = tokenRectangularEWP._orientation;
      _series = tokenRectangularEWP._series;
      _productWeight = tokenRectangularEWP._productWeight;
      _treatment = tokenRectangularEWP._treatment;
      _maxLoading = tokenRectangularEWP._maxLoading;
      _productType = tokenRectangularEWP._productType;
      _accessoryLoading = tokenRectangularEWP._accessoryLoading;
      _intermReacLongBearNoWebStiffLSD = tokenRectangularEWP._intermReacLongBearNoWebStiffLSD;
      _intermReacLongBearNoWebStiffASD = tokenRectangularEWP._intermReacLongBearNoWebStiffASD;
      _endReacLongBearNoWebStiffLSD = tokenRectangularEWP._endReacLongBearNoWebStiffLSD;
      _endReacLongBearNoWebStiffASD = tokenRectangularEWP._endReacLongBearNoWebStiffASD;
      _endReacShortBearNoWebStiffLSD = tokenRectangularEWP._endReacShortBearNoWebStiffLSD;
      _endReacShortBearNoWebStiffASD = tokenRectangularEWP._endReacShortBearNoWebStiffASD;
      _endReactionShortBearing = tokenRectangularEWP._endReactionShortBearing;
      _endReactionLongBearing = tokenRectangularEWP._endReactionLongBearing;
      _maxLength = tokenRectangularEWP._maxLength;
    }
	}

	#endregion

	#region Implementation of TokenJoistEWP

	/// <summary>
	/// Joist record adding flange depth and effective web thickness to the rectangular values.
	/// </summary>
	public class TokenJoistEWP : TokenRectangularEWP, ITokenJoistEWP
	{
		/// <summary>
		/// Both default to 0 in the short constructor; no link to ActualDepth or ActualWidth is
		/// checked.
		/// </summary>
		private float _flangeDepth;
		private float _effectiveWebThickness;

		public float FlangeDepth
		{
			get { return this._flangeDepth; }
			set { this._flangeDepth = value; }
		}
		public float EffectiveWebThickness
		{
			get { return this._effectiveWebThickness; }
			set { this._effectiveWebThickness = value; }
		}

    /// <summary>
    /// The base short constructor sets Category to Rectangle first; the assignment below runs
    /// afterwards and replaces it, so a joist built this way starts with IJoist.
    /// </summary>
    public TokenJoistEWP(Guid materialID, string name, string alternateID, MaterialApplicationCategoryCollection applicationCategories,
    bool inInventory, bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth)
      : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed, actualWidth, actualDepth)
    {
      // Set through the property because _category is private to TokenRectangularEWP.
      this.Category = EWPCategory.IJoist;
      _flangeDepth = 0f;
      _effectiveWebThickness = 0f;
    }
    /// <summary>
    /// Passes the caller's category straight through, so unlike the short form it does not force
    /// IJoist; a caller passing Rectangle gets a joist object whose Category is Rectangle.
    /// </summary>
    public TokenJoistEWP(Guid materialID, string name, string alternateID, MaterialApplicationCategoryCollection applicationCategories,
    bool inInventory, bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth,
    EWPCategory category, EWPRegion region, long typeID, EWPOrientation orientation, string series, float productWeight, EWPTreatment treatment, float maxLoading,
    int productType, float accessoryLoading, float intermReacLongBearNoWebStiffLSD, float intermReacLongBearNoWebStiffASD,
    float endReacLongBearNoWebStiffLSD, float endReacLongBearNoWebStiffASD, float endReacShortBearNoWebStiffLSD, float endReacShortBearNoWebStiffASD,
    float endReactionShortBearing, float endReactionLongBearing, float maxLength, float flangeDepth, float effectiveWebThickness)
      : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed, actualWidth, actualDepth,
			category, region, typeID, orientation, series, productWeight, treatment, maxLoading, productType, accessoryLoading, intermReacLongBearNoWebStiffLSD,
			intermReacLongBearNoWebStiffASD, endReacLongBearNoWebStiffLSD, endReacLongBearNoWebStiffASD, endReacShortBearNoWebStiffLSD, endReacShortBearNoWebStiffASD,
			endReactionShortBearing, endReactionLongBearing, maxLength)

    {
      _flangeDepth = flangeDepth;
      _effectiveWebThickness = effectiveWebThickness;
    }
    /// <summary>
    /// Runs the whole copy chain, TokenMaterial then TokenRectangularEWP, before copying the two
    /// joist fields, so the copy matches the source field for field while holding its own category
    /// collection.
    /// </summary>
    public TokenJoistEWP(TokenJoistEWP tokenJoistEWP)
      : base(tokenJoistEWP)
    {
      _flangeDepth = tokenJoistEWP._flangeDepth;
      _effectiveWebThickness = tokenJoistEWP._effectiveWebThickness;
    }
	}

	#endregion
}
