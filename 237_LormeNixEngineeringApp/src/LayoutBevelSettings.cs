using System;

using LormeNix.FabricatedItems;

namespace LormeNix.EngineeringApp
{
	/// <summary>
	/// Data about Bevels
	/// </summary>
	[Serializable]
	public class LayoutBevelSettings : ICloneable
	{
		/// <summary>
		/// Bevel choices per truss kind; each starts at the enum default until set or copied.
		/// </summary>
		private BevelType _californiaHipTrussBevelType;



		/// <summary>
		/// The bevel type for "Full California Hip Truss" type.
		/// </summary>
		public BevelType CaliforniaHipTrussBevelType
		{
			get { return _californiaHipTrussBevelType; }
			set { _californiaHipTrussBevelType = value; }
		}

		private BevelType _jackBevelType;



		/// <summary>
		/// The Bevel type for Jack Truss
		/// </summary>
		public BevelType JackBevelType
		{
			get { return _jackBevelType; }
			set { _jackBevelType = value; }
		}

		private BevelType _cornJackBevelType;



		/// <summary>
		/// Bevel type for a Corner Jack Truss
		/// </summary>
		public BevelType CornerJackBevelType
		{
			get { return _cornJackBevelType; }
			set { _cornJackBevelType = value; }
		}


		/// <summary>
		/// Initializes a new instance of the LayoutBevelSettings class.
		/// </summary>
		public LayoutBevelSettings()
		{
			Initialize();
		}

		/// <summary>
		/// Initalizes all of the data inside of this
		/// </summary>
		virtual public void Initialize()
		{
			CaliforniaHipTrussBevelType = default(BevelType);
			JackBevelType = default(BevelType);
			CornerJackBevelType = default(BevelType);
		}







		#region ICloneable Members
		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		virtual public object Clone()
		{
			return MemberwiseClone();
		}




		#endregion
		/// <summary>
		/// Copy in the values from another object.
		/// </summary>
		virtual public void Copy(LayoutBevelSettings from)
		{
			if (from == null || this == from)
				return;

			CaliforniaHipTrussBevelType = from.CaliforniaHipTrussBevelType;

			JackBevelType = from.JackBevelType;

			CornerJackBevelType = from.CornerJackBevelType;
		}
	}
}
