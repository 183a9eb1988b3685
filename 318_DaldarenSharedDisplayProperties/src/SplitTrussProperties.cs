/*
 * Holds the options that control how a truss is split: the cut method, the gaps and offset
 * direction that go with it, and a nested key detail settings object. It only stores values and
 * has no logic of its own. New instances take their values from InitializeDefaultValues. Copies go
 * through the base copy constructor followed by field assignment. Serialization runs through
 * SerializeHelper in both directions.
 */
namespace Daldaren.Shared.DisplayProperties
{
	using LormeNix.DisplayProperties;
	using LormeNix.Settings;
	using Daldaren.LocalizedStrings;
	using Daldaren.Serialization;
	using System;
	using System.Runtime.Serialization;

	/// <summary> A type of display Properties </summary>
	[Serializable]
	public class SplitTrussProperties : PropertiesBase, Daldaren.Interfaces.IPersist
    {
		/// <summary>
		/// Display labels come from localized string IDs; values follow declaration order starting
		/// at zero, with CutAtCenter as the default.
		/// </summary>
		public enum SplitMethod
		{
			[LocDisplayName((int)Strings.ID.SplitMethodCutAtCenter)]
			CutAtCenter,
			[LocDisplayName((int)Strings.ID.SplitMethodCutAndOverlap)]
			CutAndOverlap,
			[LocDisplayName((int)Strings.ID.SplitMethodCutAndKey)]
			[DynamicBrowsableConfig(~LormeNix.Settings.Configuration.NorthAmerica)]
			CutAndKey,
			[LocDisplayName((int)Strings.ID.SplitMethodCutAtCorridor)]
			CutAtCorridor
		}

		/// <summary>
		/// Direction used to place the overlap piece; AboveRight is the default.
		/// </summary>
		public enum OffsetDirectionType
		{
			[LocDisplayName((int)Strings.ID.OffsetDirectionAboveRight)]
			AboveRight,
			[LocDisplayName((int)Strings.ID.OffsetDirectionCentered)]
			Centered,
			[LocDisplayName((int)Strings.ID.OffsetDirectionBelowLeft)]
			BelowLeft
		}

		#region data_members_____________________________________________________________________________________________________________

		private SplitMethod cutMethod;
		private float cutAtCenterGap;
		private OffsetDirectionType overlapOffsetDirection;
		private bool includeTCExtention;
		private float extensionGap;
		private bool retainCap;
		/// <summary>
		/// Nested settings object; the default and copy constructors both obtain it through
		/// RoofKeyDetailProperties.New.
		/// </summary>
		private RoofKeyDetailProperties keyDetailProps;

		#endregion

		#region public Constructors()_____________________________________________________________________________________________________________

		/// <summary> Default constructor</summary>
		public SplitTrussProperties()
		{
			InitializeDefaultValues();
		}

		/// <summary> Copy constructor</summary>
		public SplitTrussProperties(SplitTrussProperties properties)
			: base(properties)
		{
			// The base constructor copies the inherited state; these lines copy the fields
			// declared in this class.
			this.cutMethod = properties.cutMethod;
			this.cutAtCenterGap = properties.cutAtCenterGap;
			this.overlapOffsetDirection = properties.overlapOffsetDirection;
			this.includeTCExtention = properties.includeTCExtention;
			this.extensionGap = properties.extensionGap;
			this.retainCap = properties.retainCap;
			// Built with RoofKeyDetailProperties.New from the source's object instead of assigning
			// the same reference.
			this.keyDetailProps = RoofKeyDetailProperties.New(properties.keyDetailProps);
		}
		#endregion

		#region public properties_____________________________________________________________________________________________________________________________

		public SplitMethod CutMethod
		{
			set { this.cutMethod = value; }
			get { return this.cutMethod; }
		}

		public float CutAtCenterGap
		{
			set { this.cutAtCenterGap = value; }
			get { return this.cutAtCenterGap; }
		}

		public OffsetDirectionType OverlapOffsetDirection
		{
			set { this.overlapOffsetDirection = value; }
			get { return this.overlapOffsetDirection; }
		}

		public bool IncludeTCExtention
		{
			set { this.includeTCExtention = value; }
			get { return this.includeTCExtention; }
		}

		public float ExtensionGap
		{
			set { this.extensionGap = value; }
			get { return this.extensionGap; }
		}

		public bool RetainCap
		{
			set { this.retainCap = value; }
			get { return this.retainCap; }
		}

		/// <summary>
		/// The setter stores the given object as it is; only the copy constructor builds a new one.
		/// </summary>
		public RoofKeyDetailProperties KeyDetailProps
		{
			set { this.keyDetailProps = value; }
			get { return this.keyDetailProps; }
		}

		#endregion

		#region ISerializable Members_________________________________________________________________________________________________________________________

		/// <summary> Deserialization constructor</summary>
		private SplitTrussProperties(SerializationInfo info, StreamingContext context)
		{
			// use the generic serialization helper
			SerializeHelper.DataIn(this, info, context);
		}

		/// <summary>
		/// Counterpart of the private deserialization constructor; both hand every field to
		/// SerializeHelper.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// use the generic serialization helper
			SerializeHelper.DataOut(this, info, context);
		}
		#endregion

		#region public overriden functions()_______________________________________________________________________________________________________________________

		/// <summary>
		/// Called only from the default constructor; the copy and deserialization constructors set
		/// the fields without it.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			this.cutMethod = SplitMethod.CutAtCenter;
			this.cutAtCenterGap = 0;
			this.overlapOffsetDirection = OffsetDirectionType.AboveRight;
			this.includeTCExtention = true;
			this.extensionGap = 0;
			this.retainCap = true;
			this.keyDetailProps = RoofKeyDetailProperties.New();
		}

		#endregion
	}			
}
