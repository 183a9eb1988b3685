using LormeNix.ConnectionDesign.Interfaces;
using System;

namespace LormeNix.ConnectionDesign.Objects
{
	/// <summary>
	/// Concreate class for TimberGroupInfo.
	/// </summary>
	public class TimberGroupInfo : ITimberGroupInfo, ICloneable
	{
		#region Protected Members
		/// <summary>
		/// Timber Group.
		/// </summary>
		TimberGroupType _type;

		/// <summary>
		/// Value associated with timber group.
		/// </summary>
		int _value = 0;

		/// <summary>
		/// Name associated with timber group.
		/// </summary>
		string _name = string.Empty;

		/// <summary>
		/// Material type.
		/// </summary>
		DataMaterialType _materialType;

		#endregion

		#region Public Properties.
		/// <summary>
		/// Specialized group type.
		/// </summary>
		public TimberGroupType Type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

		/// <summary>
		/// Numeric value associated with group.
		/// </summary>
		public int Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}

		/// <summary>
		/// Name value associated with group.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		/// <summary>
		/// Material type.
		/// </summary>
		public DataMaterialType MaterialType
		{
			get
			{
				return _materialType;
			}
			set
			{
				_materialType = value;
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor for the TimberGroupInfo class.
		/// </summary>
		public TimberGroupInfo()
		{
		}

		/// <summary>
		/// Constructor for the TimberGroupInfo class.
		/// </summary>
		/// <param name="timberGroup">Group value.</param>
		/// <param name="timberGroupName">Group name.</param>
        /// <param name="materialType">Material type.</param>
		public TimberGroupInfo(int timberGroup, string timberGroupName, DataMaterialType materialType)
		{
			// defined an initial type.
			_type = TimberGroupType.Wood;
			// The type is set to Normal first so the four-argument constructor can chain here and
			// then override it.
			_value = timberGroup;
			_name = timberGroupName;
			_materialType = materialType;
		}

		/// <summary>
		/// Constructor for the TimberGroupInfo class.
		/// </summary>
		/// <param name="timberGroup">Group value.</param>
		/// <param name="timberGroupName">Group name.</param>
		/// <param name="timberGroupType">Timber group. </param>
        /// <param name="materialType">Material type.</param>
		public TimberGroupInfo(int timberGroup, string timberGroupName, TimberGroupType timberGroupType, DataMaterialType materialType)
			: this(timberGroup, timberGroupName, materialType)
		{
			// Runs after the chained constructor, replacing the Normal type it set.
			_type = timberGroupType;
		}

		/// <summary>
		/// Constructor for the TimberGroupInfo class.
		/// </summary>
		/// <param name="timberGroupInfo">Timber group info from which to derive values.</param>
		public TimberGroupInfo(TimberGroupInfo timberGroupInfo)
		{
			// A null argument leaves every field at its default: Value 0, Name empty, default type
			// and material type.
			Copy(timberGroupInfo);
		}

		#region Interface Support Functions.
		/// <summary>
		/// Copies values from the timber group in to this instance.
		/// </summary>
		/// <param name="from">Timber group from which to copy.</param>
		public void Copy(TimberGroupInfo from)
		{
			// A null source or copying onto itself leaves this instance unchanged.
			if (null == from || this == from)
			{
				return;
			}

			_type = from.Type;
			_value = from.Value;
			_name = from.Name;
			_materialType = from.MaterialType;
		}
		#endregion

		#endregion

		#region ICloneable Implementation
		/// <summary>
		/// Deep copy this record and return it.
		/// </summary>
		/// <returns>The deep-copied timber group info</returns>
		public object Clone()
		{
			// All four fields are value types or strings, so the copy constructor gives an
			// independent instance.
			return new TimberGroupInfo(this);
		}
		#endregion
	}
}
