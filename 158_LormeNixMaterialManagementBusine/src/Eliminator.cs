/*
 * Holds a proprietary eliminator's six dimensions. The internal constructor hands identity,
 * extension and timestamp data to ProprietaryMaterial and stores the floats, which the IEliminator
 * properties return unchanged.
 */
using System;
using System.Data.SqlTypes;

using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities.Materials;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	[Serializable]
	public class Eliminator : ProprietaryMaterial, IEliminator
	{
		#region constructor

		public Eliminator()
		{
		}

		/// <summary>
		/// Unlike the other materials here, it forwards its own extension string to the base
		/// instead of string.Empty. The dimensions are stored without validation, so zero or
		/// negative values pass straight through.
		/// </summary>
		internal Eliminator(Guid materialsID, Guid materialCategoriesID, 
			string name, string description, string alias, float length, 
			string extension, Guid? imagesID, object image,
			float width, float depth, float thickness, float webLength,
			float lipLength, Guid manufacturersId, bool isObsolete,
			SqlBinary timeStamp) :
			base(materialsID, 
				materialCategoriesID, 
				manufacturersId,
				name, 
				description,
				alias, 
				extension,
				imagesID, 
				image,
				false,
				false,
				isObsolete,
				timeStamp)
		{
			_length = length;
			_width = width;
			_depth = depth;
			_thickness = thickness;
			_webLength = webLength;
			_lipLength = lipLength;
		}
		#endregion constructor

		#region not inherited

        /// <summary>
        /// Not marked ExcludeFromOutput, unlike the same override in DiaphragmAssembly.
        /// </summary>
        public override MaterialClassType MaterialClassType
        {
        	get { return MaterialClassType.Eliminator; }
        }

		#endregion not inherited

		#region IEliminator Members

		public float Length
		{
			get { return _length; }
		}

		public float Width
		{
			get { return _width; }
		}

		public float Depth
		{
			get { return _depth; }
		}

		public float Thickness
		{
			get { return _thickness; }
		}

		public float WebLength
		{
			get { return _webLength; }
		}

		public float LipLength
		{
			get { return _lipLength; }
		}

		#endregion

		#region private members/constants
		/// <summary>
		/// Not readonly, but only the constructor writes them. The parameterless constructor leaves
		/// all six at 0.
		/// </summary>
		private float _length;
		private float _depth;
		private float _width;
		private float _thickness;
		private float _webLength;
		private float _lipLength;

		#endregion private members/constants
	}
}
