using System;
using System.Runtime.Serialization;

using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.JobManSettings
{

	/// <summary>
	/// Information about where and how the bearing symbol (arrow head) is displayed and for what 
	/// type of joints.
	/// </summary>
	[Serializable()]
	public class BearingSymbolForJackInfo : ICloneable, ISerializable
	{
		#region Data members

		// A flag for whether Toe nail symbols for the arrowhead should be displayed or not.
		private bool _specifiedToenailSymbol;

		// the maximum allowed span for a jack end to shoe a bearing symbol.
		private float _maxToeNailSpan;

		// Show the toe nail symbols on top or buttom chords or both.
		private ApplyToeNailBearingSymbolToEnum _applyToeNailSymbolTo;

		#endregion
		#region Properties

		/// <summary>
		/// Gets or sets a flag that specifies if a Toe nail is to be associated to
		/// the bearing symbol.
		/// </summary>
		public bool SpecifiedToenailSymbol
		{
			get 
			{
				return _specifiedToenailSymbol; 
			}
			set 
			{ 
				_specifiedToenailSymbol = value; 
			}
		}

		/// <summary>
		/// Gets or sets a value that represents the maximum span for a jack; over which a bearing symbol
		/// will have a toe nail symbol appended to it.
		/// The default setting is 60 inches, but this is customizable.
		/// </summary>
		public float MaxToeNailSpan
		{
			get 
			{
				return _maxToeNailSpan; 
			}
			set 
			{ 
				// No range check is done here, so zero, negative or NaN spans are stored as given.
				_maxToeNailSpan = value; 
			}
		}

		/// <summary>
		/// Gets or sets a value that determines whether to apply a toenail bearing symbol
		/// to joints on the top, bottom, or both chords of a truss design.
		/// </summary>
		public ApplyToeNailBearingSymbolToEnum ApplyToeNailSymbolTo
		{
			get
			{
				return _applyToeNailSymbolTo;
			}
			set 
			{ 
				_applyToeNailSymbolTo = value; 
			}
		}

		#endregion
		#region Constructors
 
		/// <summary>
		/// default constructor
		/// </summary>
		public BearingSymbolForJackInfo()
		{
			// The deserializing constructor chains to this one, so these defaults are in place
			// before stored fields are read in, and any field missing from the stream keeps its
			// default.
			Initialize();
		}

		/// <summary>
		/// Initializes member variables in the class.
		/// </summary>
		public void Initialize()
		{
			// don't show toe nailed bearing symbols by default
			SpecifiedToenailSymbol = false;
			
			// default to show toe nail symbols for all joints
			// shorter than 5 ft.
			MaxToeNailSpan = 60;
			
			// default apply the symbol to show on both top and bottom chords.
			ApplyToeNailSymbolTo = ApplyToeNailBearingSymbolToEnum.Both;
		}//end Initialize()

		#region serialization constructors

		/// <summary>
		/// constructor used for deserialization
		/// </summary>
		public BearingSymbolForJackInfo(SerializationInfo info, StreamingContext context):
			this()
		{
			// read in any custom fields
			SerializationHelper.SetFields(this, info, context);
		}

		#endregion

		#endregion

		#region ICloneable Interface

		/// <summary>
		/// Returns a shallow copy of the class.
		/// </summary>
		public virtual object Clone()
		{
			// Every field is a bool, float or enum, so this shallow copy is already a full
			// independent copy.
			return MemberwiseClone();
		}//end Clone()

		/// <summary>
		/// Copies the values from another instance.  
		/// Note: none of the fields are class data members, no need to deep copy.
		/// </summary>
		public virtual void Copy(BearingSymbolForJackInfo from)
		{
			// A null source or a copy onto itself leaves this instance unchanged.
			if ((from == null) || (this == from))
				return;

			// copy value fields:
			SpecifiedToenailSymbol = from.SpecifiedToenailSymbol;
			MaxToeNailSpan = from.MaxToeNailSpan;
			ApplyToeNailSymbolTo = from.ApplyToeNailSymbolTo;
		}//end Copy()

		#endregion

		/// <summary>
		/// serialize this class since it implements the ISerializable interface.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The deserializing constructor reads back through SerializationHelper.SetFields, so
			// the two helper calls must stay paired.
			SerializationHelper.GetFieldData(this, info, context);
		}//end GetObjectData()

	}//end class BearingSymbolForJackInfo
}//end namespace LormeNix.JobManSettings
