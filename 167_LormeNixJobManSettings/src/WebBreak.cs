using System;

namespace LormeNix.JobManSettings
{

	/// <summary>
	/// Contains information about the Web Break-in setting in the 'Job Misc.' settings.
	/// </summary>
	[Serializable()]
	public class WebBreak : ICloneable
	{
		#region Data Members

		//Can the webs can be doubled.
		private bool _double;

		// Breaking a web at a position which is the same distance from both ends of web length.
		private bool _symmetrical;

		// The distance which a web is broken in from an extreme end of the web length.
		private float _offset;

		// Is the offset measured along the web or along the web's chord?  ie. is the web vertical, or
		// normal to the chord.
		private bool _alongChrd;

		#endregion
		#region Properties

		/// <summary>
		/// Gets or sets a value that determines whether the web is displayed as 
		/// a single or double line while in the Truss Designer.
		/// </summary>
		public bool IsDouble
		{
			get 
			{
				return _double;
			}
			set 
			{ 
				_double = value;
			}
		}//end IsDouble property

		/// <summary>
		/// Gets or sets a value that determines whether the web in in a symmetric position or not.
		/// </summary>
		public bool IsSymmetrical
		{
			get 
			{
				return _symmetrical;
			}
			set 
			{ 
				_symmetrical = value;
			}
		}//end IsSymmetrical property

		/// <summary>
		/// Gets or sets a value that indicates the offset of the web when the web break is not
		/// symmetric.
		/// </summary>
		public float Offset
		{
			get 
			{
				return _offset;
			}
			set 
			{ 
				_offset = value;
			}
		}//end Offset property

		/// <summary>
		/// Gets or sets a value that indicates whether the web break is along it's chord or
		/// perpendicular to the web.
		/// </summary>
		public bool IsAlongChord
		{
			get 
			{
				return _alongChrd;
			}
			set 
			{ 
				_alongChrd = value;
			}
		}//end IsAlongChord

		#endregion
		#region Constructors

		/// <summary>
		/// Public default constructor.
		/// </summary>
		public WebBreak()
		{
			// There is no deserializing constructor. Default field serialization restores the
			// fields without running this constructor, so these defaults only apply to newly
			// created objects.
			Initialize();
		}//end WebBreak() - constructor

		#endregion

		#region ICloneable

		/// <summary>
		/// Initializes the data members to their default values.
		/// </summary>
		public void Initialize()
		{
			IsDouble = false;
			IsSymmetrical = false;
			Offset = 0.0f;
			IsAlongChord = true;
		}//end Initialize()

		/// <summary>
		/// Returns a deep copy of the class.
		/// </summary>
		public virtual object Clone()
		{
			// All fields are value types, so the shallow copy is already a full independent copy.
			return MemberwiseClone();
        }//end Clone()

		/// <summary>
		/// Performs a deep copy of the class.  All classes are cloned except value types which
		/// are copied directly.
		/// </summary>
		public virtual void Copy(WebBreak from)
		{
			// A null source leaves the current values unchanged. Copying onto itself rewrites the
			// same values.
			if(from != null)
			{
				IsDouble = from.IsDouble;
				IsSymmetrical = from.IsSymmetrical;
				Offset = from.Offset;
				IsAlongChord = from.IsAlongChord;
			}
		}//end Copy()

		#endregion
	}//end class
}//end namespace
