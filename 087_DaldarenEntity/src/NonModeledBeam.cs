using System;
using Daldaren.MemberClassifications;
using Daldaren.Geometry;
using Daldaren.Shared.MemberClassifications;
using System.Runtime.Serialization;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Settings;
using Daldaren.Engineering;
using Daldaren.Shared.DisplayProperties;
using Lormenix.Design;
using Daldaren.BuildingCode.Concrete;
using Daldaren.LocalizedStrings;

namespace Daldaren.Entity
{
	/// <summary>
	/// A standard 2 dimensional non-modeled floor solid.
	/// </summary>
	[Serializable]
	public class NonModeledBeam : NonModeledSolid, IMaterialEntity
	{
		#region Members

		/// <summary>
		/// Holds its own copy of the properties passed to the constructor, but the BeamProperties
		/// setter stores the given instance as is, without copying.
		/// </summary>
		private NonModeledBeamProperties _properties;

		#endregion Members

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public NonModeledBeam( NonModeledBeamProperties props )
		{
			// Copies the incoming properties so later edits to the caller's object do not change
			// this beam.
			_properties = new NonModeledBeamProperties( props );
		}

		/// <summary>
		/// Constructors the key constructor.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		private NonModeledBeam( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
		}
		#endregion Constructors

		#region Methods

		/// <summary>
		/// Gets the member classification.
		/// </summary>
		/// <returns></returns>
		protected override MemberClassification GetMemberClassification()
		{
			// Every non-modeled floor beam is classified as a standard beam with the "Other"
			// characteristic, whatever its loads or supports.
			BeamMemberTypes type = BeamMemberTypes.Standard;
			BeamCharacteristics characteristic = BeamCharacteristics.Other;

			BeamClassification beamClassification = new BeamClassification( type, characteristic );

			return beamClassification;
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// Gets the type of the solid.
		/// </summary>
		/// <value>The type of the solid.</value>
		public override NonModeledSolidType SolidType
		{
			get
			{
				return NonModeledSolidType.Beam;
			}
		}

		/// <summary>
		/// Gets the type of the structure.
		/// </summary>
		/// <value>The type of the structure.</value>
		public override StructuralType StructureType
		{
			get
			{
				return StructuralType.Beam;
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
		/// Gets or sets the non modeled beam properties.
		/// </summary>
		/// <value>The non modeled beam properties.</value>
		public NonModeledBeamProperties BeamProperties
		{
			set
			{
				_properties = value;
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
				// Starts from the unrestrained floor beam path and switches to a floor channel
				// only when the horizontal problem is laterally restrained or reports a hanger
				// condition. MPHorizontal must be set before this is read.
				DesignEngineMemberType retVal = DesignEngineMemberType.FloorBeamUnrestrained;

				// If this beam has hangers or is laterally restrained then push up to a floor channel
				// for more stable design behavior.  Without lateral restraint, the beam will go down
				// the unrstrained path and end up the same as we'd expect.  But there's some support
				// issues with the continuous piece and it doesn't capture some possible hanger loads
				// that would occur between the supports, but otherwise you'd expect to get a lot of
				// deflection which would cause you to use a deeper size member anyway.
				if ( this.MPHorizontal.LaterallyRestrained || this.MPHorizontal.HangerConditionExists() )
					retVal = DesignEngineMemberType.FloorChannel;

				return retVal;
			}
		}

		/// <summary>
		/// Gets the name of this type of entity.
		/// </summary>
		/// <value>The name of the display.</value>
		public override string EntityTypeName
		{
			get { return Strings.Text( Strings.ID._0__1___2__IN_NONMODELED_BEAM___BN___0__IL___1__EC___2___3 ); }
		}

		/// <summary>
		/// The type of label to use for problem arrows.
		/// </summary>
		/// <value></value>
		public override MemberProblemType MemberProblemType
		{
			get { return MemberProblemType.NonModeledBeam; }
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
				// Always reports the floor beam design type, so the nullable result is never null
				// here.
				return ( Daldaren.ServiceInterfaces.DesignMemberType? ) Daldaren.ServiceInterfaces.DesignMemberType.FloorBeam;
			}
		}

		#endregion Properties

		#region IMaterialEntity Members

		/// <summary>
		/// Gets the material data.
		/// </summary>
		/// <param name="propertiesAccessor">The properties accessor.</param>
		/// <returns></returns>
		public override ServiceInterfaces.MemberMaterialData GetMaterialData( Daldaren.Shared.IPropertiesContainer<LormeNix.Settings.ICommonJobSettings> propertiesAccessor )
		{
			// The cast assumes the base class returns single-member data; any other subtype would
			// throw an InvalidCastException.
			SingleMemberMaterialData data = ( SingleMemberMaterialData ) base.GetMaterialData( propertiesAccessor );
			// Tags the data so the material list groups this member with beams.
			data.materialListType = MaterialEntityType.Beam;
			return data;
		}
		#endregion IMaterialEntity Members
	}
}
