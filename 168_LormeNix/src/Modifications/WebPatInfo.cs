using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Units;
using LormeNix.ModeledTruss;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Utilities;
using System.Linq;

namespace LormeNix.Modifications
{
	[Serializable]
	public class WebPatInfo : ICloneable, ISerializable
	{
		private FloorWebStartLocation startLeft;
		private FloorWebStartLocation startRight;
		private FloorWebDirection direction;

		private float minChase;
		private float maxChase;

		/// <summary>
		/// determine the gap between two opposite regions of a pattern chase (NOT USED)
		/// </summary>
		private float topEndsPosiGap;

		private bool fullUWebOnly;

		/// <summary>
		/// our web pattern type for this floor zone
		/// </summary>
		private FloorWebPattern webPattern;
		
		/// <summary>
		/// length of web from CL to CL (open length between body thicknesses)
		/// web length is now measured from the braces, so we will add half back in to get the thickness traveling each direction.
		/// </summary>
		private float webLength;
		private bool useAltHorizontalWebLength;
		private float altHorizontalWebLength;
		
		/// <summary>
		/// Lengths of the Left most and right most webs as defined by SpanRight and SpanLeft when user selects "DefineInitialWebLengths" option. 
		/// </summary>
		private float firstWebLengthLeft;
		private float firstWebLengthRight;

		/// <summary>
		/// Indicate the usage of strongback
		/// </summary>
		private bool useStrongbacks;
		/// <summary>
		/// Determines Max distance between strongbacks
		/// </summary>
		private float strongbackDist;

		private bool sBVertFromBC;
		/// <summary>
		/// Strongback at left side of the chase
		/// </summary>
		private bool leftSideOfChase;
		/// <summary>
		///  Strongback at inside of the chase
		/// </summary>
		private bool insideOfChase;
		/// <summary>
		///  Option will check if strongbacks need to be added due to web bracing
		/// </summary>
		private bool addStrongbackToChase;
		/// <summary>
		/// Dimension of the block for strongback
		/// </summary>
		private float strongbackBlockSize;

		/// <summary>
		/// PICS Option: Flag to compress end web vertical in Metal webbing: web up to top cord
		/// </summary>
		private bool autoWeb_CompressEndMetalWebs;

		/// <summary>
		/// Flag indicates end vertical was generated
		/// </summary>
		private bool isWarrenPosiAutoWebbing;

		/// <summary>
		/// Flag to indicates that bearing condition at the end of truss exists the chase in region 1 - left chase 
		/// </summary>
		private bool webToBearing;

		private bool addVerticalAtEachDiagonalonKwebOnly;

		private int numberOfDoubledWebs;

		private bool altFloatingChasePosition;

		private bool isGabled;

		private FixedChaseWebbingDirectionEnum fixedChaseWebbingDirection = FixedChaseWebbingDirectionEnum.UseSectionSetting;
	
		private HybridWebbingOption hybridWebbing = HybridWebbingOption.UseSectionSetting;
		
		private bool defineInitialWebLengths;
		
		private int numberOfWebs;

		private int fixedDiagonalCount;

		private FixedEndEnum fixedEnd = FixedEndEnum.Right;

		/// <summary>
		/// Chase webs shorter than the min chase value are cut to squares at top and bottom of chase.
		/// </summary>
		private float squareCutShorterThan;
		/// <summary>
		/// The webbing direction of the web that intersects the fixed chase boundary line.  Only used with the Fixed 
		/// Chase webbing pattern.
		/// </summary>
		public FixedChaseWebbingDirectionEnum WebbingDirectionAtFixedChase
		{
			get
			{ 
				return this.fixedChaseWebbingDirection;
			}
			set
			{
				this.fixedChaseWebbingDirection = value;
			}
		}
		/// <summary>
		/// Trigger for the number of diagonals to generate in a chase for the Fixed Chase webbing pattern.
		/// </summary>
		public int FixedDiagonalCount
		{
			get
			{ 
				return this.fixedDiagonalCount;
			}
			set
			{
				this.fixedDiagonalCount = value;
			}
		}
		/// <summary>
		/// The option to either start counting with a diagonal from the left or count from the right (the default).  
		/// </summary>
		public FixedEndEnum FixedEnd
		{
			get{ return this.fixedEnd; }
			set{ this.fixedEnd = value; }
		}
		/// <summary>
		/// Longest length from one point to a diagonal for the fixed chase webbing pattern.   
		/// </summary>
		public int NumberOfWebs
		{ 
			get
			{ 
				return this.numberOfWebs;
			}
			set
			{
				this.numberOfWebs = value;
			}
		}

		/// <summary>
		/// If any of the webs are overridden, this value needs to be set.
		/// </summary>
		public bool DefineInitialWebLengths
		{
			get
			{ 
				return this.defineInitialWebLengths;
			}
			set
			{
				this.defineInitialWebLengths = value;
			}
		}
		/// <summary>
		/// A flag that indicates if the floor zone is part of a gable.
		/// </summary>
		public bool IsGabled
		{
			get
			{ 
				return this.isGabled;
			}
			set
			{
				this.isGabled = value;
			}

		}

		#region Properties
		
		public FloorWebStartLocation StartLeft
		{
			get { return startLeft; }
			set { startLeft = value; }		
		}
	
		public FloorWebStartLocation StartRight
		{
			get { return startRight; }
			set { startRight = value; }		
		}

		public FloorWebDirection Direction
		{
			get { return direction; }
			set { direction = value; }		
		}
	
		public float MinChase
		{
			get { return minChase; }
			set { minChase = value; }		
		}

		public float MaxChase
		{
			get { return maxChase; }
			set { maxChase = value; }		
		}

		public float TopEndsPosiGap
		{
			get { return topEndsPosiGap; }
			set { topEndsPosiGap = value; }		
		}

		public bool FullUWebOnly
		{
			get { return fullUWebOnly; }
			set { fullUWebOnly = value; }		
		}

		public FloorWebPattern WebPattern
		{
			get { return webPattern; }
			set { webPattern = value; }		
		}
		
		public float WebLength
		{
			get { return webLength; }
			set { webLength = value; }		
		}

		public bool UseAltHorizontalWebLength
		{
			get { return useAltHorizontalWebLength; }
			set { useAltHorizontalWebLength = value; }
		}

		public float AltHorizontalWebLength
		{
			get { return altHorizontalWebLength; }
			set { altHorizontalWebLength = value; }
		}

		public float FirstWebLengthLeft
		{
			get { return firstWebLengthLeft; }
			set { firstWebLengthLeft = value; }
		}
		
		public float FirstWebLengthRight
		{
			get { return firstWebLengthRight; }
			set { firstWebLengthRight = value; }
		}



		public bool UseStrongbacks
		{
			get { return useStrongbacks; }
			set { useStrongbacks = value; }
		}
		
		public float StrongbackDist
		{
			get { return strongbackDist; }
			set { strongbackDist = value; }
		}

		

		public bool AutoWeb_CompressEndMetalWebs
		{
			get { return autoWeb_CompressEndMetalWebs; }
			set { autoWeb_CompressEndMetalWebs = value; }
		}

		public bool IsWarrenPosiAutoWebbing
		{
			get { return isWarrenPosiAutoWebbing; }
			set { isWarrenPosiAutoWebbing = value; }
		}

		public bool WebToBearing
		{
			get { return webToBearing; }
			set { webToBearing = value; }
		}
		/// <summary>
		/// TRUE indicates strongback spacing is measured from bearing condition
		/// </summary>
		public bool SBVertFromBC
		{
			get { return sBVertFromBC; }
			set { sBVertFromBC = value; }
		}

		public bool LeftSideOfChase
		{
			get { return leftSideOfChase; }
			set { leftSideOfChase = value; }
		}

		public bool InsideOfChase
		{
			get { return insideOfChase; }
			set { insideOfChase = value; }
		}
		
		public bool AddStrongbackToChase
		{
			get { return addStrongbackToChase; }
			set { addStrongbackToChase = value; }
		}

		public float StrongbackBlockSize
		{
			get { return strongbackBlockSize; }
			set { strongbackBlockSize = value; }
		}

		// "For Kwebs, add a vertical at each diagonal location."
		public bool AddVerticalAtEachDiagonalonKwebOnly
		{
			get { return addVerticalAtEachDiagonalonKwebOnly; }
			set { addVerticalAtEachDiagonalonKwebOnly = value; }
		}

		public int NumberOfDoubledWebs
		{
			get { return numberOfDoubledWebs; }
			set { numberOfDoubledWebs = value; }
		}

		public bool AltFloatingChasePosition
		{
			get { return altFloatingChasePosition; }
			set { altFloatingChasePosition = value; }
		}

		/// <summary>
		/// The specified action to be taken if a panel is determined to be too small to place either a diagional or a splitNode.
		/// </summary>
		public HybridWebbingOption HybridWebbing
		{
			get
			{
				return this.hybridWebbing;
			}
			set
			{
				this.hybridWebbing = value;
			}
		}
		
		
		
		/// <summary>
		/// Chase webs shorter than the min chase value are cut to squares at top and bottom of chase.
		/// </summary>
		public float SquareCutShorterThan
		{
			get { return squareCutShorterThan; }
			set { squareCutShorterThan = value; }
		}
		
		#endregion Properties

		public WebPatInfo()
		{
		}

		/// <summary>
		/// Instantiates the <see cref="WebPatInfo"/> class derived from a given <see cref="IWebbingZoneProperties"/> 
		/// object. 
		/// </summary>
		/// <param name="properties">The webbing properties to instantiate from.</param>
		public WebPatInfo(IWoodWebbingZoneProperties properties)
		{
			// Set the non static portion of the WebPatInfo, mapping between Section.Webbingzone and WebPatInfo.
			this.StartLeft = (properties.WebbingDirection == WebbingDirectionEnum.WebFromRight) ?  
				MapStartLocation(properties.EndLocation) : 
				MapStartLocation(properties.StartLocation);

			this.StartRight = (properties.WebbingDirection == WebbingDirectionEnum.WebFromRight) ?  
				MapStartLocation(properties.StartLocation) : 
				MapStartLocation(properties.EndLocation); 

			this.Direction = MapWebDirection(properties.WebbingDirection);
				
			this.MinChase = properties.MinimumChaseWidth;
			this.MaxChase = properties.MaximumChaseWidth;
			this.WebPattern = MapWebPattern(properties.WebbingPattern);
			this.WebLength = properties.HorizontalWebLength;
			this.UseAltHorizontalWebLength = properties.UseAltHorizontalWebLength;
			this.AltHorizontalWebLength = properties.AltHorizontalWebLength;
			this.WebbingDirectionAtFixedChase = properties.WebbingDirectionAtFixedChase;
			this.FixedDiagonalCount = properties.FixedDiagonalCount;
			this.FixedEnd = properties.FixedEnd;
			this.HybridWebbing = properties.HybridWebbing;
			// When initial locations are not defined, both first web lengths fall back to the
			// horizontal web length, so later code can always read them.
			if (properties.DefineInitialWebLocation)
			{
				this.FirstWebLengthLeft = properties.LeftWebLocation;
				this.FirstWebLengthRight = properties.RightWebLocation;
				this.DefineInitialWebLengths = true;
			}
			else
			{
				this.FirstWebLengthLeft = this.WebLength;
				this.FirstWebLengthRight = this.WebLength;
				this.DefineInitialWebLengths = false;
			}
			// InitalizeStrongbacksAtChase sets AddStrongbackToChase, LeftSideOfChase and InsideOfChase
			// from the properties.
			this.InitializeStrongbacks(properties);
			this.InitalizeStrongbacksAtChase(properties);
			this.AltFloatingChasePosition = properties.UseAlternateFloatingChaseLocation;
			this.WebToBearing = properties.IsOppositeEndToBearing;
			this.NumberOfDoubledWebs = properties.NumberOfWebsToDouble;
			this.NumberOfWebs = properties.NumberOfWebs;
			this.SquareCutShorterThan = properties.SquareCutShorterThan;

		}

		



		/// <summary>
		/// Maps an external webbing direction to an internal imlementation of it.
		/// </summary>
		/// <param name="direction">The external direction to map from.</param>
		/// <returns>The internal representaion of the webbing direction.</returns>
		public static FloorWebDirection MapWebDirection(WebbingDirectionEnum direction)
		{
			switch (direction)
			{
				case WebbingDirectionEnum.Chase_Floating:
				{
					return FloorWebDirection.ChaseFloating;
				}
				case WebbingDirectionEnum.Chase_Centered:
				{
					return FloorWebDirection.ChaseCentered;
				}
				case WebbingDirectionEnum.WebFromLeft:
				{
					return FloorWebDirection.Left;
				}
				case WebbingDirectionEnum.WebFromRight:
				{
					return FloorWebDirection.Right;
				}
				case WebbingDirectionEnum.WebOutsideIn:
				{
					return FloorWebDirection.OutsideIn;
				}
				case WebbingDirectionEnum.WebEqualPanels:
				{
					return FloorWebDirection.EqualPanel;
				}
				case WebbingDirectionEnum.WebEqualPanelsSym:
				{
					return FloorWebDirection.EqualPanelSymmetrical;
				}
				default:
				{
					return FloorWebDirection.ChaseFloating;
				}
			}
		}
				
		/// <summary>
		/// Maps an external web pattern to an internal implementation.
		/// </summary>
		/// <param name="pattern">The pattern to map from.</param>
		/// <returns>The internally repesented value of the web pattern.</returns>
		public static FloorWebPattern MapWebPattern(WebPatternTypeEnum pattern)
		{
			switch (pattern)
			{
				case WebPatternTypeEnum.KWeb:
				{
					return FloorWebPattern.Kweb;					
				}
				case WebPatternTypeEnum.PosiStrut:
				{
					return FloorWebPattern.Posi;					
				}
				case WebPatternTypeEnum.Howe:
				{
					return FloorWebPattern.Howe;					
				}
				default:
				{
					return FloorWebPattern.Warren;					
				}
			}
		}

		/// <summary>
		/// Maps an external enum to an interal implementation of it.
		/// </summary>
		/// <param name="location">The loation to map from.</param>
		/// <returns>The internal representation of the start location.</returns>
		public static FloorWebStartLocation MapStartLocation(WebStartLocationEnum location)
		{
			switch (location)
			{
				case WebStartLocationEnum.Bearing:
				{
					return FloorWebStartLocation.Bearing;
				}
				case WebStartLocationEnum.Bottom:
				{
					return FloorWebStartLocation.Bottom;
				}
				default:
				{
					return FloorWebStartLocation.Top;
				}
			}
		}

		#region helper methods

		/// <summary>
		/// Initialize strogbacks related members.
		/// </summary>
		/// <param name="properties"></param>
		private void InitializeStrongbacks(IWoodWebbingZoneProperties properties)
		{
			// When strongbacks are excluded, only UseStrongbacks is cleared; the spacing, block
			// size and SBVertFromBC keep whatever values they already had.
			if (properties.IncludeStrongback != IncludeStrongbackEnum.None)
			{
				this.UseStrongbacks = true;
				this.SBVertFromBC = (properties.IncludeStrongback == IncludeStrongbackEnum.FromBearingConditionAtEnd);
				this.StrongbackDist = properties.MaximumStrongbackSpacing;
				
				this.StrongbackBlockSize = properties.StrongbackVerticalReductionHeight;
				return;
			}
			this.UseStrongbacks = false;

		}

		/// <summary>
		/// Initialize strongbacks at chase related members.
		/// </summary>
		/// <param name="properties">IWoodWebbingZoneProperties object</param>
		private void InitalizeStrongbacksAtChase(IWoodWebbingZoneProperties properties)
		{
			if (properties.IncludeStrongbackAtChase != IncludeStrongbackEnum.None)
			{
				this.AddStrongbackToChase = true;
				// CenterChaseLineFromBegin counts as the left side but not as inside. RightOutside
				// counts as inside but not as the left side.
				this.LeftSideOfChase = 
					(properties.StrongbackVerticalLocation == StrongbackVerticalLocationEnum.LeftAndOutside || 
					properties.StrongbackVerticalLocation == StrongbackVerticalLocationEnum.CenterChaseLineFromBegin);

				this.InsideOfChase = 
					(properties.StrongbackVerticalLocation == StrongbackVerticalLocationEnum.LeftAndOutside || 
					properties.StrongbackVerticalLocation == StrongbackVerticalLocationEnum.RightAndOutside);
			}
		}


		#endregion helper methods

		#region ICloneable Members
		public virtual object Clone()
		{
			// This is a shallow copy, which is a full copy here only while every field is a value
			// or an enum.
			return this.MemberwiseClone();
		}

		public virtual void Copy(WebPatInfo from)
		{
			if ((from == null) || (this == from))
				return;
			
			this.StartLeft						= from.StartLeft;
			this.StartRight						= from.StartRight;
			this.Direction				= from.Direction;
			this.MinChase				= from.MinChase;
			this.MaxChase				= from.MaxChase;
			this.TopEndsPosiGap			= from.TopEndsPosiGap;
			this.FullUWebOnly			= from.FullUWebOnly;
			this.WebPattern				= from.WebPattern;
			this.WebLength				= from.WebLength;
			this.UseAltHorizontalWebLength = from.UseAltHorizontalWebLength;
			this.AltHorizontalWebLength = from.AltHorizontalWebLength;
			this.FirstWebLengthLeft		= from.FirstWebLengthLeft;
			this.FirstWebLengthRight	= from.FirstWebLengthRight;
			this.UseStrongbacks			= from.UseStrongbacks;
			this.StrongbackDist			= from.StrongbackDist;			
			this.AutoWeb_CompressEndMetalWebs = from.AutoWeb_CompressEndMetalWebs;
			this.IsWarrenPosiAutoWebbing	= from.IsWarrenPosiAutoWebbing;
			this.WebToBearing			= from.WebToBearing;
			this.SBVertFromBC			= from.SBVertFromBC;
			this.LeftSideOfChase		= from.LeftSideOfChase;
			this.InsideOfChase			= from.InsideOfChase;
			this.AddStrongbackToChase	= from.AddStrongbackToChase;
			this.StrongbackBlockSize	= from.StrongbackBlockSize;
			this.AddVerticalAtEachDiagonalonKwebOnly = from.AddVerticalAtEachDiagonalonKwebOnly;
			this.NumberOfDoubledWebs	= from.NumberOfDoubledWebs;
			this.AltFloatingChasePosition = from.AltFloatingChasePosition;
			this.IsGabled				= from.IsGabled;
			this.DefineInitialWebLengths = from.DefineInitialWebLengths;
			this.numberOfWebs			= from.numberOfWebs;
			this.fixedChaseWebbingDirection		= from.fixedChaseWebbingDirection;
			this.FixedDiagonalCount		= from.FixedDiagonalCount;
			this.FixedEnd				= from.FixedEnd;
			this.hybridWebbing			= from.hybridWebbing;
			this.SquareCutShorterThan	= from.SquareCutShorterThan;
		}
		#endregion

		#region ISerializable Members
		
		public WebPatInfo( SerializationInfo	info, StreamingContext	context )
		{
			// After loading, any stored enum value outside the known set is reset to its default.
			// This protects against streams that are missing a field or hold an old value.
			SerializationHelper.SetFields( this, info, context );
			
			if ((this.fixedChaseWebbingDirection != FixedChaseWebbingDirectionEnum.UseChaseCentered) 
				&& (this.fixedChaseWebbingDirection != FixedChaseWebbingDirectionEnum.UseChaseFloating))
			{
				this.fixedChaseWebbingDirection = FixedChaseWebbingDirectionEnum.UseSectionSetting;
			}
			if (this.hybridWebbing != HybridWebbingOption.AddSplitNodeAtDoubleVerticalLocation 
				&& this.hybridWebbing != HybridWebbingOption.AddDiagonalToSplitDiagonalsAtDoubleVerticalLocation)
			{
				this.hybridWebbing = HybridWebbingOption.UseSectionSetting;
			}
			// The only valid values are UseRightSide and UseLeftSide; anything else becomes
			// UseRightSide, the same as the field's own default.
			if (this.fixedEnd != FixedEndEnum.Right && this.fixedEnd != FixedEndEnum.Left)
			{
				this.fixedEnd = FixedEndEnum.Right;
			}
		}
		
		public void GetObjectData( SerializationInfo	info,	StreamingContext	context )
		{		
			SerializationHelper.GetFieldData( this, info, context );
		}
		
		#endregion ISerializable Members

		#region Reverse order

		/// <summary>
		/// Reverses the user floor zone structure into a copy.
		/// </summary>
		/// <returns>The reversed WebPatInfo object.</returns>
		public WebPatInfo Reversed()
		{
			WebPatInfo w = (WebPatInfo)this.Clone();
			// Only Left and Right swap. Floating, centered and the equal-panel directions have no
			// left or right, so they are kept as they are.
			if (this.Direction == FloorWebDirection.Left)
				w.Direction = FloorWebDirection.Right;
			else if (this.Direction == FloorWebDirection.Right)
				w.Direction = FloorWebDirection.Left;
			w.FirstWebLengthLeft	= this.FirstWebLengthRight;
			w.FirstWebLengthRight	= this.FirstWebLengthLeft;
			// The start locations always swap.
			w.StartLeft = this.StartRight;
			w.StartRight = this.StartLeft;
			// FixedEnd always flips. Any value other than UseRightSide becomes UseRightSide.
			w.FixedEnd				= this.FixedEnd == FixedEndEnum.Right ? FixedEndEnum.Left : FixedEndEnum.Right;
			return w;
		}

		#endregion		
	}
}
