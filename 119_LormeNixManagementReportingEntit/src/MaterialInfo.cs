using System;

namespace LormeNix.Management.Reporting.Entities
{
	/// <summary>
	/// This class represents material information for the Management Reporting module
	/// </summary>
	public class MaterialInfo
	{
		#region private fields

		/// <summary>
		/// All MaterialInfo values start at their defaults. Floats are zero and strings null until
		/// a setter assigns them, and no range is checked.
		/// </summary>
		private Guid _materialsId;
		private float _manufactureWidth;
		private float _manufactureDepth;
		private string _size;
		/// <summary>
		/// The nominal width and depth are stored apart from the manufacture width and depth.
		/// Neither pair is derived from the other here.
		/// </summary>
		private float _nominalwidth;
		private float _nominalDepth;
		/// <summary>
		/// A null parent id means the material has no parent.
		/// </summary>
		private Guid? _parentId;
		private float _density;
		private string _grade;
		private string _species;
		private string _speciesShortName;
		private string _condition;

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MaterialInfo" /> class.
		/// </summary>
		public MaterialInfo()
        {
        }

        #endregion

        #region public properties

		/// <summary>
		/// Gets or sets the materials Id.
		/// </summary>
		public Guid MaterialsId
		{
			get { return _materialsId; }
			set { _materialsId = value; }
		}

        /// <summary>
		/// Gets or sets the size.
		/// </summary>
		public string Size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
		/// Gets or sets the manufacture width.
		/// </summary>
		public float ManufactureWidth
        {
            get { return _manufactureWidth; }
            set { _manufactureWidth = value; }
        }

        /// <summary>
		/// Gets or sets the manufacture depth.
		/// </summary>
		public float ManufactureDepth
        {
            get { return _manufactureDepth; }
            set { _manufactureDepth = value; }
        }

        /// <summary>
		/// Gets or sets the width of the nominal.
		/// </summary>
		public float NominalWidth
        {
            get { return _nominalwidth; }
            set { _nominalwidth = value; }
        }

        /// <summary>
		/// Gets or sets the nominal depth.
		/// </summary>
		public float NominalDepth
        {
            get { return _nominalDepth; }
            set { _nominalDepth = value; }
        }

        /// <summary>
		/// Gets or sets the parent id.
		/// </summary>
		public Guid? ParentId
        {
            get { return _parentId; }
            set { _parentId = value; }
        }

		/// <summary>
		/// Gets or sets the density.
		/// </summary>
		public float Density
		{
			get { return _density; }
			set { _density = value; }
		}

		/// <summary>
		/// Gets or sets the species.
		/// </summary>
		public string Species
		{
			get { return _species; }
			set { _species = value; }
		}

		/// <summary>
		/// Gets or sets the grade.
		/// </summary>
		public string Grade
		{
			get { return _grade; }
			set { _grade = value; }
		}

		/// <summary>
		/// Gets or sets the species shortname.
		/// </summary>
		public string SpeciesShortName
		{
			get { return _speciesShortName; }
			set { _speciesShortName = value; }
		}

		/// <summary>
		/// Gets or sets the condition.
		/// </summary>
		public string Condition
		{
			get { return _condition; }
			set { _condition = value; }
		}

		#endregion
	}
}
