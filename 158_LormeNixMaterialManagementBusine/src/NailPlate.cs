/*
 * Holds a nail plate's gauge, width, length and hole count as readonly fields set once by the
 * internal constructor. Each INailPlate property returns its field. Identity, image and timestamp
 * go to ProprietaryMaterial together with an empty extension string.
 */
using System;
using System.Data.SqlTypes;

using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	[Serializable]
    [IncludeInOutputGroup("material")]
    public sealed class NailPlate : Materials.ProprietaryMaterial, INailPlate
	{
		#region constructor

		/// <summary>
		/// Leaves the gauge, the sizes and the hole count at 0.
		/// </summary>
		public NailPlate(){ }

		internal NailPlate(
			Guid materialsId,
			Guid materialCategoriesId,
			string name,
			string description,
			string alias,
			Guid? imagesId, object image,
			Guid manufacturersId,
			float gauge,
			float width,
			float length,
			int numberOfHoles,
			bool isObsolete,
			SqlBinary timeStamp)
			: base(
				materialsId,
				materialCategoriesId,
				manufacturersId,
				name,
				description,
				alias,
				string.Empty,
				imagesId,
				image,
				false,
				false,
				isObsolete,
				timeStamp)
		{
            _gauge = gauge;
            _width = width;
            _length = length;
            _numberOfHoles = numberOfHoles;
		}

		#endregion constructor

        #region not inherited

        /// <summary>
        /// Always reports NailPlate whatever the field values.
        /// </summary>
        public override MaterialClassType MaterialClassType
        {
        	get { return MaterialClassType.NailPlate; }
        }

		#endregion not inherited

		#region INailPlate

		public float Gauge
		{
		    get { return _gauge; }
		}

		public float Width
		{
		    get { return _width; }
		}

		public float Length
		{
		    get { return _length; }
		}

		/// <summary>
		/// The stored int widens to float here, so 12 holes reads back as 12.0f.
		/// </summary>
		public float NumberofHoles
		{
		    get { return _numberOfHoles; }
		}

		#endregion INailPlate

        #region private instance variables

	    private readonly float _gauge;
	    private readonly float _width;
	    private readonly float _length;
	    /// <summary>
	    /// Kept as an int, so the count is always whole; only the property exposes it as a float.
	    /// </summary>
	    private readonly int _numberOfHoles;

	    #endregion private instance variables

	}
}
