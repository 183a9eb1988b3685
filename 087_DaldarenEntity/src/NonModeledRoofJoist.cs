using System;
using Daldaren.MemberClassifications;
using Daldaren.BoardStockMaterials;
using Daldaren.Geometry;
using Daldaren.Shared.MemberClassifications;
using System.Runtime.Serialization;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Settings;
using Daldaren.Engineering;
using Daldaren.Shared.DisplayProperties;
using Repetitive;
using Lormenix.Design;
using Daldaren.BuildingCode.Concrete;
using Daldaren.LocalizedStrings;
namespace Daldaren.Entity
{
	/// <summary>
	/// A standard 2 dimensional non-modeled roof solid.
	/// </summary>
	[Serializable]
	public class NonModeledRoofJoist : NonModeledSolid
	{
		#region Members

		/// <summary>
		/// The constructor copies its argument, but the RoofJoistProperties setter stores the given
		/// instance as is. Unlike the floor joist, this class rebuilds no loads when its properties
		/// change.
		/// </summary>
		private NonModeledRoofJoistProperties _properties;

		#endregion Members

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public NonModeledRoofJoist( NonModeledRoofJoistProperties props )
		{
			// Copies the incoming properties so the caller's object stays separate from this
			// joist.
			_properties = new NonModeledRoofJoistProperties( props );
		}

		/// <summary>
		/// Constructors the key constructor.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		private NonModeledRoofJoist( SerializationInfo info, StreamingContext context )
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
				return NonModeledSolidType.RoofJoist;
			}
		}

		/// <summary>
		/// Gets the member classification.
		/// </summary>
		/// <returns></returns>
		protected override MemberClassification GetMemberClassification()
		{
			// Non-modeled roof joists are classified as roof solids of the joist type.
			RoofMemberTypes type = RoofMemberTypes.Joists;

			RoofSolidClassification roofClassification = new RoofSolidClassification( type );

			return roofClassification;
		}

		/// <summary>
		/// Gets the type of the structure.
		/// </summary>
		/// <value>The type of the structure.</value>
		public override StructuralType StructureType
		{
			get
			{
				return StructuralType.RoofJoist;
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
		/// Gets or sets the non modeled roof joist properties.
		/// </summary>
		/// <value>The non modeled roof joist properties.</value>
		public NonModeledRoofJoistProperties RoofJoistProperties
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
				// Always uses the roof joist design path, with no channel or restraint choice.
				return DesignEngineMemberType.RoofJoist;
			}
		}

		/// <summary>
		/// Gets the name of this type of entity.
		/// </summary>
		/// <value>The name of the display.</value>
		public override string EntityTypeName
		{
			get { return Strings.Text( Strings.ID._0__1__A0__B0__C0__E0__G0__SF___HLTI___TENTER_ROOF_JOIST_2_INPUTT_0__1_A_0__B_0__C_0__E_0__G_0_OSF___HL ); }
		}

		/// <summary>
		/// The type of label to use for problem arrows.
		/// </summary>
		/// <value></value>
		public override MemberProblemType MemberProblemType
		{
			get { return MemberProblemType.NonModeledRoofJoist; }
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
				return ( Daldaren.ServiceInterfaces.DesignMemberType? ) Daldaren.ServiceInterfaces.DesignMemberType.RoofNonModeledJoist;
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
			// The cast requires the base class to return single-member data.
			SingleMemberMaterialData data = ( SingleMemberMaterialData ) base.GetMaterialData( propertiesAccessor );
			data.materialListType = MaterialEntityType.RoofJoist;
			// Records the non-modeled roof joist member type alongside the material list type.
			data.memberType = Daldaren.Member.MemberType.NonModeledRoofJoist;
			return data;
		}
		#endregion IMaterialEntity Members
	}
}
