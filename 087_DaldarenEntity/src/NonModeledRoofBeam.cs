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
	/// A standard 2 dimensional non-modeled roof solid.
	/// </summary>
	[Serializable]
	public class NonModeledRoofBeam : NonModeledSolid
	{
		#region Members

		/// <summary>
		/// The constructor copies its argument, but the RoofBeamProperties setter stores the given
		/// instance as is.
		/// </summary>
		private NonModeledRoofBeamProperties _properties;

		#endregion Members

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public NonModeledRoofBeam( NonModeledRoofBeamProperties props )
		{
			// Copies the properties so the caller's object stays independent of this roof beam.
			_properties = new NonModeledRoofBeamProperties( props );
		}

		/// <summary>
		/// Constructors the key constructor.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		private NonModeledRoofBeam( SerializationInfo info, StreamingContext context )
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
				return NonModeledSolidType.RoofBeam;
			}
		}

		/// <summary>
		/// Gets the member classification.
		/// </summary>
		/// <returns></returns>
		protected override MemberClassification GetMemberClassification()
		{
			// Non-modeled roof beams are always classified as roof beams with the "Other"
			// characteristic.
			BeamMemberTypes type = BeamMemberTypes.Roof;
			BeamCharacteristics characteristic = BeamCharacteristics.Other;

			BeamClassification beamClassification = new BeamClassification( type, characteristic );

			return beamClassification;
		}

		/// <summary>
		/// Gets the type of the structure.
		/// </summary>
		/// <value>The type of the structure.</value>
		public override StructuralType StructureType
		{
			get
			{
				return StructuralType.RoofBeam;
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
		public NonModeledRoofBeamProperties RoofBeamProperties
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
				// Starts from the unrestrained roof beam path and moves to a roof channel when the
				// beam is laterally restrained or has a hanger condition. MPHorizontal must not be
				// null when this is read.
				DesignEngineMemberType retVal = DesignEngineMemberType.RoofBeamUnrestrained;

				// If this beam has hangers or is laterally restrained then push up to a roof channel
				// for more stable design behavior.  Without lateral restraint, the beam will go down
				// the unrstrained path and end up the same as we'd expect.  But there's some support
				// issues with the continuous piece and it doesn't capture some possible hanger loads
				// that would occur between the supports, but otherwise you'd expect to get a lot of
				// deflection which would cause you to use a deeper size member anyway.
				if ( this.MPHorizontal.LaterallyRestrained || this.MPHorizontal.HangerConditionExists() )
					retVal = DesignEngineMemberType.RoofChannel;

				return retVal;
			}
		}

		/// <summary>
		/// Gets the name of this type of entity.
		/// </summary>
		/// <value>The name of the display.</value>
		public override string EntityTypeName
		{
			get { return Strings.Text( Strings.ID._0__1___2__IN_NONMODELED_ROOF_BEAM_BN___0__IL___1__EC___2___3 ); }
		}

		/// <summary>
		/// The type of label to use for problem arrows.
		/// </summary>
		/// <value></value>
		public override MemberProblemType MemberProblemType
		{
			get { return MemberProblemType.NonModeledRoofBeam; }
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
				return ( Daldaren.ServiceInterfaces.DesignMemberType? ) Daldaren.ServiceInterfaces.DesignMemberType.RoofBeam;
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
			// Assumes the base class returns single-member data; any other type would make this
			// cast throw.
			SingleMemberMaterialData data = ( SingleMemberMaterialData ) base.GetMaterialData( propertiesAccessor );
			data.materialListType = MaterialEntityType.RoofBeam;
			// Sets both the material list type and the member type to the roof beam values.
			data.memberType = Daldaren.Member.MemberType.RoofBeam;
			return data;
		}
		#endregion IMaterialEntity Members
	}
}
