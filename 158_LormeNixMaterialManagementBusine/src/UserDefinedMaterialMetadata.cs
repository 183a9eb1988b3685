/*
 * Abstract base for parsed user-defined material metadata, holding the name, width, weight and max
 * length that the translator base sets on every subclass after CreateMetadata builds it.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	[Serializable]
	internal abstract class UserDefinedMaterialMetadata : IMaterialMetadata
	{
		private string _name;
		private float _width;
		/// <summary>
		/// Holds whatever mass was written under the weight key: per unit length for shapes and
		/// strips, per unit area for sheet and insulation.
		/// </summary>
		private float _weight;
        private float _maxLength;

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// The board width
		/// </summary>
		public float Width
		{
			get { return _width; }
			set { _width = value; }
		}

		/// <summary>
		/// Mass per unit length
		/// </summary>
		public float Weight
		{
			get { return _weight; }
			set { _weight = value; }
		}

        public float MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; }
        }
    }
}
