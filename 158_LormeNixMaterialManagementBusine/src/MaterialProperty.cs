/*
 * Describes one property that materials can carry: its name, description, data type, optional
 * measurement type and, for enum-valued properties, the enum type its values come from. Static
 * getters expose fixed ids that identify specific properties. The resolved enum type and the
 * composite-only flag are not serialized. Before serializing they are packed into a single stored
 * name string. After deserializing, cloning or full construction, that string is turned back into
 * the flag or looked up among Util.EnumTypesAssignableForMaterialProperties.
 */
using System;
using System.Data.SqlTypes;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;


namespace LormeNix.MaterialManagement.BusinessEntities
{
	[Serializable]
	[PersistentlySerializable]
	public sealed class MaterialProperty : CacheableEntity, IMaterialProperty
	{
		public const string PropertyName = "Name";
		/// <summary>
		/// Stored in place of an enum type name to mark a property that is defined at composite
		/// material level only. An enum type with this exact name would be read back as the
		/// composite marker instead.
		/// </summary>
		private const string IsCompositePropertyIndicator = "Composite";

		private string _name;
		private string _description;
		private bool _isUserdefined;
		private DataType _dataType;
		private MeasurementType? _measurementType;
		[NonSerialized]
		private Type _enumType;
		private string _enumTypeName;
		[NonSerialized]
		private bool _isDefinedAtCompositeMaterialOnly = false;

		#region Static GUID properties
		/// <summary>
		/// Fixed ids that callers compare with a property's Id to recognise specific properties;
		/// each is returned by the same-named static getter below.
		/// </summary>
		private static readonly Guid _conditionId = new Guid("90D33BEE-A1B0-4253-A4BF-E79A0B27C321");
		private static readonly Guid _depthId = new Guid("72730c42-a8b6-40b3-bfee-bd3cd3898223");
		private static readonly Guid _diameterId = new Guid("731B36D3-5050-4B59-BCA5-8450DE5B235C");
		private static readonly Guid _flangeWidthId = new Guid("1F70AE17-370D-4BF7-9F2E-D5921853CF2D");
		private static readonly Guid _flangeDepthId = new Guid("7CF37484-57F0-4B8B-9C7D-7DD4D1A369B1");
		private static readonly Guid _gradeId = new Guid("E72E4C5A-36C2-48AB-B9A3-61799907C6DF");
		private static readonly Guid _lengthId = new Guid("15725F49-D642-4962-9A78-2B6D9F295612");
		private static readonly Guid _nominalDepthId = new Guid("01313A47-2A16-46C7-B2E9-3940E9816D58");
		private static readonly Guid _nominalWidthId = new Guid("60D09180-EB5D-444C-9AB1-8C4B377A2FF1");
		private static readonly Guid _sheetProductTypeId = new Guid("93812630-75A2-4339-BB8A-17C77B9E8A4C");
		private static readonly Guid _sizeId = new Guid("7730a1df-7c72-4ae2-b5dc-5b74963dcc88");
		private static readonly Guid _thicknessId = new Guid("F620F5D5-67F6-41ff-B710-82BE60064989");
		private static readonly Guid _treatmentId = new Guid("BD5117EB-1871-4176-A449-4884F61FDF77");
		private static readonly Guid _webThicknessId = new Guid("AFE97B8D-EBE8-456c-9927-15310C4D546A");
		private static readonly Guid _webWidthId = new Guid("e37bd400-9710-4480-8b03-2b6a0ce22f82");
		private static readonly Guid _weightId = new Guid("AB1B4350-A908-46ee-A911-3D61A0320308");
		private static readonly Guid _widthId = new Guid("a7a277fe-39e6-44ba-bb9d-6bf388cff9e0");
		private static readonly Guid _seriesId = new Guid("7834832D-640A-4693-ADA1-80D82D58A378");
		private static readonly Guid _speciesId = new Guid("4DA30273-E9F1-43DC-A38D-78808ECC374C");
		private static readonly Guid _designWidthId = new Guid("A0ECD2B1-0765-446C-B84D-9C06C839948E");
		private static readonly Guid _designDepthId = new Guid("F6626B91-99C8-40D3-AFDC-88F43D0C7544");
		private static readonly Guid _designUsageId = new Guid("2A7DD4DD-2A82-4212-B242-E7C249FB24AA");
		private static readonly Guid _coverageId = new Guid("D4AEC196-D461-4CFC-A1BC-82EEA8B7477F");
		private static readonly Guid _maxLengthId = new Guid("5E9BBC54-D273-4135-A17B-8098C15209C2");
		private static readonly Guid _canBeRotatedId = new Guid("C09E566F-F15F-42EE-AE96-16B00E089EE1");
		private static readonly Guid _receptacleShapeId = new Guid("7B504D93-2D31-45FD-9798-FF7635C3421A");

		public static Guid Length
		{
			get { return _lengthId; }
		}

		public static Guid Depth
		{
			get { return _depthId; }
		}

		public static Guid Diameter
		{
			get { return _diameterId; }
		}

		public static Guid Width
		{
			get { return _widthId; }
		}

		public static Guid Weight
		{
			get { return _weightId; }
		}

		public static Guid NominalDepth
		{
			get { return _nominalDepthId; }
		}

		public static Guid NominalWidth
		{
			get { return _nominalWidthId; }
		}

		public static Guid Treatment
		{
			get { return _treatmentId; }
		}

		public static Guid Condition
		{
			get { return _conditionId; }
		}

		public static Guid Grade
		{
			get { return _gradeId; }
		}

		public static Guid Thickness
		{
			get { return _thicknessId; }
		}

		public static Guid FlangeWidth
		{
			get { return _flangeWidthId; }
		}

		public static Guid FlangeDepth
		{
			get { return _flangeDepthId; }
		}

		public static Guid WebThickness
		{
			get { return _webThicknessId; }
		}

		public static Guid WebWidth
		{
			get { return _webWidthId; }
		}

		public static Guid SheetProductType
		{
			get { return _sheetProductTypeId; }
		}

		public static Guid Size
		{
			get { return _sizeId; }
		}

		public static Guid Species
		{
			get { return _speciesId; }
		}

		public static Guid DesignWidth
		{
			get { return _designWidthId; }
		}

		public static Guid DesignDepth
		{
			get { return _designDepthId; }
		}

		public static Guid Series
		{
			get { return _seriesId; }
		}

		public static Guid DesignUsage
		{
			get { return _designUsageId; }
		}

		public static Guid Coverage
		{
			get { return _coverageId; }
		}

		public static Guid MaxLength
		{
			get { return _maxLengthId; }
		}

		public static Guid CanBeRotated
		{
			get { return _canBeRotatedId; }
		}

		public static Guid ReceptacleShape
		{
			get { return _receptacleShapeId; }
		}
		#endregion

		/// <summary>
		/// New properties start as user defined, text typed and without a measurement type.
		/// </summary>
		public MaterialProperty()
		{
			_isUserdefined = true;
			_dataType = DataType.Text;
			_measurementType = null;
		}

		public MaterialProperty(string name) : this()
		{
			_name = name;
		}

		public MaterialProperty(string name, string displayName)
			: this(name)
		{
			_displayName = displayName;
		}

		public MaterialProperty(string name, string displayName, string resourceString, System.Collections.IComparer sortComparer)
			: this(name, displayName)
		{
			_resourceString = resourceString;
			_sortComparer = sortComparer;
		}

		/// <summary>
		/// Used when the id, timestamp and stored enum type name are already known; the enum type
		/// and composite flag are derived from that name straight away.
		/// </summary>
		public MaterialProperty(Guid id, string name, string description, DataType dataType, MeasurementType? measurementType, string enumTypeName, bool isUserDefined, SqlBinary timestamp)
		{
			_id = id;
			_name = name;
			_description = description;
			_dataType = dataType;
			_measurementType = measurementType;
			_enumTypeName = enumTypeName;
			_isUserdefined = isUserDefined;
			TimeStamp = timestamp;

			//create enum type
			RealizeNonSerializedFields(default(StreamingContext));
		}

		#region IMaterialProperty implementation
		Guid IMaterialProperty.Id
		{
			get { return _id; }
		}

		private string _resourceString = string.Empty;
		public string ResourceString
		{
			get
			{
				// Enum properties build their resource key from the enum type name, leaving an
				// escaped placeholder for the value. For example, an enum type named Shape yields
				// "Shape_{0}". Otherwise the stored resource string is used.
				if (_dataType == DataType.Enum && _enumType != null)
				{
					return string.Format("{0}_{{0}}", _enumType.Name);
				}

				return _resourceString;
			}
		}

		private string _displayName = string.Empty;
		public string DisplayName
		{
			// Falls back to Name when no display name was given, whether it is null or empty.
			get { return string.IsNullOrEmpty(_displayName) ? _name : _displayName; }
		}

		public string Name
		{
			get { return _name; }
			// Input is trimmed, and null becomes an empty string, before the change is recorded
			// under "Name".
			set { Set(ref _name, value != null ? value.Trim() : string.Empty, PropertyName); }
		}

		public string Description
		{
			get { return _description; }
			set { Set(ref _description, value != null ? value.Trim() : string.Empty, "Description"); }
		}

		public bool IsUserDefined
		{
			get { return _isUserdefined; }
			set { Set(ref _isUserdefined, value, "IsUserDefined"); }
		}

		public DataType DataType
		{
			get { return _dataType; }
			set { Set(ref _dataType, value, "DataType"); }
		}

		public MeasurementType? MeasurementType
		{
			get { return _measurementType; }
			set { Set(ref _measurementType, value, "MeasurementType"); }
		}

		public bool IsDefinedAtCompositeMaterialOnly
		{
			get { return _isDefinedAtCompositeMaterialOnly; }
			set
			{
				// EnumTypeName depends on this flag, so its change is announced too, but only when
				// Set reports that the flag really changed.
				if (Set(ref _isDefinedAtCompositeMaterialOnly, value, "IsDefinedAtCompositeMaterialOnly"))
				{
					OnPropertyChanged("EnumTypeName");
				}
			}
		}

		public Type EnumType
		{
			get { return _enumType; }
			set
			{
				if (Set(ref _enumType, value, "EnumType"))
				{
					OnPropertyChanged("EnumTypeName");
				}
			}
		}

		internal string EnumTypeName
		{
			// The composite marker wins over any enum type; with neither set, the result is empty.
			// This is the value written to _enumTypeName before serializing.
			get { return IsDefinedAtCompositeMaterialOnly ? IsCompositePropertyIndicator : (_enumType != null ? _enumType.Name : string.Empty); }
		}
		#endregion

		private System.Collections.IComparer _sortComparer;
		internal System.Collections.IComparer SortComparer
		{
			get { return _sortComparer; }
			set { Set(ref _sortComparer, value, "SortComparer"); }
		}

		#region Cloning
		public override object Clone()
		{
			// The clone's enum type and composite flag are rebuilt from its stored enum type name.
			MaterialProperty materialProperty = (MaterialProperty)base.Clone();
			materialProperty.RealizeNonSerializedFields(default(StreamingContext));
			return materialProperty;
		}

		/// <summary>
		/// The marker sets the composite flag and clears the enum type. Any other non-empty name is
		/// matched by simple type name against the allowed enum types, and the first match wins. No
		/// match, or an empty name, leaves the enum type null.
		/// </summary>
		[OnDeserialized]
		private void RealizeNonSerializedFields(StreamingContext context)
		{
			if (_enumTypeName == IsCompositePropertyIndicator)
			{
				_isDefinedAtCompositeMaterialOnly = true;
				_enumType = null;
			}
			else
			{
				_isDefinedAtCompositeMaterialOnly = false;
				_enumType = !string.IsNullOrEmpty(_enumTypeName)
					? Util.EnumTypesAssignableForMaterialProperties.FirstOrDefault(type => type.Name == _enumTypeName)
					: null;
			}
		}

		[OnSerializing]
		private void PrepareForSerialization(StreamingContext context)
		{
			// Captures the current enum type name or composite marker into the serialized field,
			// since the fields it comes from are not serialized.
			_enumTypeName = EnumTypeName;
		}
		#endregion
	}
}
