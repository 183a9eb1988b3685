using System;
using System.Linq;
using Daldaren.MemberClassifications;
using Daldaren.BoardStockMaterials;
using Daldaren.Geometry;
using Daldaren.Shared.MemberClassifications;
using System.Runtime.Serialization;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Engineering;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Materials;
using Lormenix.Design;
using Daldaren.BuildingCode.Concrete;
using Daldaren.LocalizedStrings;

namespace Daldaren.Entity
{
	/// <summary>
	/// A floor joist non modeled solid
	/// </summary>
	[Serializable]
	public class NonModeledFloorJoist : NonModeledSolid, INonModeledFloorJoist
	{
		#region Members

		/// <summary>
		/// Properties given to the constructor are copied, but the FloorJoistProperties setter
		/// keeps the instance it is given and compares it with this one to decide on reloading.
		/// </summary>
		private NonModeledFloorJoistProperties _properties;

		#endregion Members

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public NonModeledFloorJoist( NonModeledFloorJoistProperties props )
		{
			// Takes a copy so the caller's properties object is not shared with this joist.
			_properties = new NonModeledFloorJoistProperties( props );
		}

		/// <summary>
		/// Constructors the key constructor.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		private NonModeledFloorJoist( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the type of the solid.
		/// </summary>
		/// <value>The type of the solid.</value>
		public override NonModeledSolidType SolidType
		{
			get
			{
				return NonModeledSolidType.FloorJoist;
			}
		}

		/// <summary>
		/// Gets the member classification.
		/// </summary>
		/// <returns></returns>
		protected override MemberClassification GetMemberClassification()
		{
			FloorMemberTypes type = FloorMemberTypes.Joist;

			FloorMemberClassification joistClassification = new FloorMemberClassification( type );

			return joistClassification;
		}

		/// <summary>
		/// Gets the type of the structure.
		/// </summary>
		/// <value>The type of the structure.</value>
		public override StructuralType StructureType
		{
			get
			{
				return StructuralType.Joist;
			}
		}

		/// <summary>
		/// Gets the non modeled solid properties.
		/// </summary>
		/// <value>The non modeled solid properties.</value>
		public override NonModeledSolidProperties NonModeledSolidProperties
		{
			get
			{
				return _properties;
			}
		}

		/// <summary>
		/// Gets or sets the floor joist properties.
		/// </summary>
		/// <value>The floor joist properties.</value>
		public NonModeledFloorJoistProperties FloorJoistProperties
		{
			set
			{
				// if spacing, length, or floorload changed need to recreate the joist pressure loads
				bool recreateLoads = ( value.Spacing != _properties.Spacing ||
					value.MemberLength != _properties.MemberLength ||
					value.HorizontalLength != _properties.HorizontalLength ||
					value.FloorDeadLoad != _properties.FloorDeadLoad ||
					value.FloorLiveLoad != _properties.FloorLiveLoad );

				// The new properties must be stored before the loads are rebuilt, because
				// RecreateSystemLoad reads spacing, length and floor loads through
				// FloorJoistProperties. If the caller changed the current instance in place and
				// assigns it back, every comparison matches and the loads are not rebuilt.
				_properties = value;
				if ( recreateLoads )
					this.RecreateSystemLoad();
			}

			get
			{
				return _properties;
			}
		}

		/// <summary>
		/// Gets the type of the design engine member.
		/// </summary>
		public override DesignEngineMemberType DesignEngineMemberType
		{
			get
			{
				return DesignEngineMemberType.FloorJoist;
			}
		}

		/// <summary>
		/// Recreates the system load on the MP
		/// </summary>
		public override void RecreateSystemLoad()
		{
			// Does nothing when there is no horizontal problem; the old loads then stay as they
			// were, and nothing is rebuilt later unless this is called again.
			if ( this.MPHorizontal != null )
			{
				// Both loads run along the full horizontal length at height Depth, from x = 0 to x
				// = HorizontalLength.
				Point3D start = new Point3D( 0, this.Depth, 0 );
				Point3D end = new Point3D( this.HorizontalLength, this.Depth, 0 );

				// Only loads with the Corporate origin are cleared, so loads from other origins
				// remain. Clearing first stops the rebuilt loads from stacking on top of the old
				// ones.
				this.MPHorizontal.ClearLoadsByOriginType( LoadOrigin.Corporate );

				// Recreate the pressure loads from the joist.
				MemberProblem.SetStatusToModeled( false );

				// Live load
				float liveLoad = -this.FloorJoistProperties.FloorLiveLoad * this.FloorJoistProperties.Spacing;
				// The floor pressure times the spacing gives a load per unit length, made negative
				// so it acts downward. For example, 40 × 1.333 gives -53.3. A zero result adds no
				// load.
				if ( liveLoad.IsNotZero() )
				{

					DistLoad distributed1 = new DistLoad( liveLoad, liveLoad, start, end,
					   LoadCaseComponent.Lv, LoadOrigin.Corporate );

					this.MPHorizontal.AdjustAndAddLoad( distributed1 );
				}

				// Dead load
				float deadLoad = -this.FloorJoistProperties.FloorDeadLoad * this.FloorJoistProperties.Spacing;
				// Uses the same pressure-times-spacing rule for the dead load case. A zero dead
				// load adds no load.
				if ( deadLoad.IsNotZero() )
				{

					DistLoad distributed2 = new DistLoad( deadLoad, deadLoad, start, end,
					   LoadCaseComponent.Ld, LoadOrigin.Corporate );

					this.MPHorizontal.AdjustAndAddLoad( distributed2 );
				}
			}
		}

		/// <summary>
		/// Gets the name of this type of entity.
		/// </summary>
		/// <value>The name of the display.</value>
		public override string EntityTypeName
		{
			get { return Strings.Text( Strings.ID._0__1__A0__B0__C0__E0__F0__SF___HLTI___TENTER_FLOOR_JOIST_2_INPUTT_0__1_A_0__B_0__C_0__E_0__F_0_OSF___HL ); }
		}

		/// <summary>
		/// The type of label to use for problem arrows.
		/// </summary>
		/// <value></value>
		public override MemberProblemType MemberProblemType
		{
			get { return MemberProblemType.NonModeledFloorJoist; }
		}

		/// <summary>
		/// Gets the type of the design member.
		/// <para>Returns null if not supported.</para>
		/// </summary>
		/// <value>The type of the design member.</value>
		public override DesignMemberType? DesignMemberType
		{
			get
			{
				return ( Daldaren.ServiceInterfaces.DesignMemberType? ) Daldaren.ServiceInterfaces.DesignMemberType.FloorNonModeledJoist;
			}
		}

		/// <summary>
		/// Gets the horizontal solid info.
		/// </summary>
		/// <value>The horizontal solid info.</value>
		public override HorizontalSolidInformation HorizontalSolidInfo
		{
			get
			{
				// Builds a new wrapper each time it is read; the wrapper holds a reference to this
				// joist, so it always shows the current properties.
				return new NMFloorJoistSolidInformation( this );
			}
		}
		#endregion

		#region NMFloorJoistSolidInformation Class

		/// <summary>
		/// Family of methods for the horizontal solid information class, optimized for non modeled floor joist
		/// </summary>
		internal class NMFloorJoistSolidInformation : Daldaren.ServiceInterfaces.HorizontalSolidInformation
		{
			#region Members

			private NonModeledFloorJoist floorJoist;

			#endregion Members

			#region Constructors

			/// <summary>
			/// Initializes a new instance of the <see cref="NMFloorJoistSolidInformation"/> class.
			/// </summary>
			/// <param name="joist">The joist.</param>
			internal NMFloorJoistSolidInformation( NonModeledFloorJoist joist )
			{
				this.floorJoist = joist;
			}

			#endregion Constructors

			#region Properties

			/// <summary>
			/// Live load deflection limit for a floor joist
			/// </summary>
			/// <value>The live load deflection limit.</value>
			public override float LiveLoadDeflectionLimit
			{
				get
				{
					// Deflection values come from the building code of the containing job and need
					// ContainingJob and its engineering setup to be present.
					return this.floorJoist.ContainingJob.EngineeringSetup.BuildingCode.FJLiveDeflectionLimit;
				}
			}

			/// <summary>
			/// Gets the live load deflection coeff.
			/// </summary>
			/// <value>The live load deflection coeff.</value>
			public override float LiveLoadDeflectionCoeff
			{
				get
				{
					return this.floorJoist.ContainingJob.EngineeringSetup.BuildingCode.FJLiveDeflectionRatio;
				}
			}

			/// <summary>
			/// Total load deflection limit for a floor joist
			/// </summary>
			/// <value>The total load deflection limit.</value>
			public override float TotalLoadDeflectionLimit
			{
				get
				{
					return this.floorJoist.ContainingJob.EngineeringSetup.BuildingCode.FJTotalDeflectionLimit;
				}
			}

			/// <summary>
			/// Gets the total load deflection coeff.
			/// </summary>
			/// <value>The total load deflection coeff.</value>
			public override float TotalLoadDeflectionCoeff
			{
				get
				{
					return this.floorJoist.ContainingJob.EngineeringSetup.BuildingCode.FJTotalDeflectionRatio;
				}
			}

			/// <summary>
			/// Gets the cantilever live load deflection coeff.
			/// </summary>
			/// <value>The cantilever live load deflection coeff.</value>
			public override float CantileverLoadDeflectionCoeff
			{
				get
				{
					return this.floorJoist.ContainingJob.EngineeringSetup.BuildingCode.FJLiveCantileverDeflectionRatio;
				}
			}

			/// <summary>
			/// Gets the cantilever total load deflection coeff.
			/// </summary>
			/// <value>The cantilever total load deflection coeff.</value>
			public override float TotalCantileverLoadDeflectionCoeff
			{
				get
				{
					return this.floorJoist.ContainingJob.EngineeringSetup.BuildingCode.FJTotalCantileverDeflectionRatio;
				}
			}

			/// <summary>
			/// Gets the type of the plywood material.
			/// </summary>
			/// <value>The type of the plywood material.</value>
			public override PlywoodMaterialType PlywoodMaterial
			{
				get
				{
					return this.floorJoist.FloorJoistProperties.PlywoodMaterialType;
				}
			}

			/// <summary>
			/// Gets a value indicating whether glued nailed deck is to be used.
			/// </summary>
			/// <value>If true, use the glued nailed deck.</value>
			public override bool GluedNailedDeck
			{
				get
				{
					return ( this.floorJoist.FloorJoistProperties.HasGlueAndNail );
				}
			}

			/// <summary>
			/// Gets the deck material.
			/// </summary>
			/// <value>The deck material.</value>
			public override IInventoryMaterial DeckMaterial
			{
				get
				{
					// Unlike the general non-modeled wrapper, this does not check
					// IncludeDeckingMaterial and always returns the selected decking.
					return this.floorJoist.FloorJoistProperties.DeckingMaterial.SelectedInventoryMaterial;
				}
			}

			/// <summary>
			/// Gets the decking thickness.
			/// </summary>
			/// <value>The decking thickness.</value>
			public override float DeckingThickness
			{
				get
				{
					// Reads ActualDepth directly, so the selected inventory material must not be
					// null.
					return this.floorJoist.FloorJoistProperties.DeckingMaterial.SelectedInventoryMaterial.ActualDepth;
				}
			}

			/// <summary>
			/// Gets the applied ceilings.
			/// </summary>
			/// <value>The applied ceiling.</value>
			public override Daldaren.Engineering.AppliedCeilings AppliedCeiling
			{
				get
				{
					return this.floorJoist.FloorJoistProperties.AppliedCeilings;
				}
			}

			/// <summary>
			/// Gets the strapping.
			/// </summary>
			/// <value>The strapping.</value>
			public override Daldaren.Engineering.Strappings Strapping
			{
				get
				{
					return this.floorJoist.FloorJoistProperties.Strapping;
				}
			}

			/// <summary>
			/// Gets the blocking.
			/// </summary>
			/// <value>The blocking.</value>
			public override Daldaren.Engineering.BlockingType Blocking
			{
				get
				{
					return this.floorJoist.FloorJoistProperties.Blocking;
				}
			}

			/// <summary>
			/// Gets the rows of blocking.
			/// </summary>
			/// <value>The rows of blocking.</value>
			public override int RowsOfBlocking
			{
				get
				{
					return this.floorJoist.FloorJoistProperties.RowsOfBlocking;
				}
			}

			/// <summary>
			/// Gets the rows of strapping.
			/// </summary>
			/// <value>The rows of strapping.</value>
			public override int RowsOfStrapping
			{
				get
				{
					return this.floorJoist.FloorJoistProperties.RowsOfStrapping;
				}
			}

			/// <summary>
			/// Gets or sets a value indicating whether [apply office safe load].
			/// </summary>
			/// <value><c>true</c> if [apply office safe load]; otherwise, <c>false</c>.</value>
			public override bool ApplyOfficeSafeLoad
			{
				get
				{
					return this.floorJoist.FloorJoistProperties.ApplyOfficeSafeLoad;
				}
				set
				{
					// Writes through to the joist's current properties object and does not trigger
					// a load rebuild.
					this.floorJoist.FloorJoistProperties.ApplyOfficeSafeLoad = value;
				}
			}
			#endregion Properties
		}
		#endregion NMFloorJoistSolidInformation Class

		#region INonModeledFloorJoist Members

		/// <summary>
		/// Gets the floor joist properties.
		/// </summary>
		/// <value>The joist properties.</value>
		INonModeledFloorJoistProperties Daldaren.ServiceInterfaces.INonModeledFloorJoist.JoistProperties
		{
			get { return this.FloorJoistProperties; }
		}

		#endregion

		#region IMaterialEntity Members

		/// <summary>
		/// Gets the material data.
		/// </summary>
		/// <param name="propertiesAccessor">The properties accessor.</param>
		/// <returns></returns>
		public override ServiceInterfaces.MemberMaterialData GetMaterialData( Daldaren.Shared.IPropertiesContainer<LormeNix.Settings.ICommonJobSettings> propertiesAccessor )
		{
			// Relies on the base class returning single-member data; the cast throws otherwise.
			SingleMemberMaterialData data = ( SingleMemberMaterialData ) base.GetMaterialData( propertiesAccessor );
			data.materialListType = MaterialEntityType.Joist;
			// Records the non-modeled floor joist member type as well as the material list type.
			data.memberType = Daldaren.Member.MemberType.NonModeledFloorJoist;
			return data;
		}

		#endregion IMaterialEntity Members

		/// <summary>
		/// method is called to do any fixup on data that was deserialized.
		/// one example is when legacy file formats are converted and we don't save entity information wich means the objects were deserialized as a different type,
		/// such as a model converted into a non modeled solid.
		/// Also this can be propagated to dependent objects.
		/// </summary>
		public override void OnDeserialization( object sender )
		{
			// The base fixup runs first so the joist properties are restored before they are
			// adjusted here.
			base.OnDeserialization( sender );

			// THIS IS A FIXUP FUNCTION DON'T USE AND REFACTOR OUT!
			#region V8.0
			if ( _fileVersion < FileVersion.FixedFloorJoistSpacing )
			{
				// force the selection to match the spacing to force the number into the list box
				this.FloorJoistProperties.MaterialSelection = this.FloorJoistProperties.MaterialSelection.Copy_SetSelectedSpacing( this.FloorJoistProperties.Spacing );
				// Raises the file version after the fixup so that a later deserialization pass
				// does not repeat it.
				_fileVersion = FileVersion.FixedFloorJoistSpacing;
			}
			#endregion V8.0
		}

	}
}
