/*
 * Holds one labelled chord size, a display text paired with a float value, that can be serialized
 * and cloned. The constructor resets it to empty text and zero through Initialize. Clone builds a
 * new instance and fills it through Copy, so Initialize and Copy must stay in step when fields are
 * added.
 */
using System;

using System.Runtime.Serialization.Formatters.Binary;
namespace LormeNix.Defaults { 
	[Serializable]
	public class ChordSize : System.ICloneable
	{
        private string _text;
        private float _value;
		/// <summary>
		/// Text
		/// </summary>
		public string Text
		{
            get { return _text; }
            set { _text = value; }
		}

		/// <summary>
		/// Value
		/// </summary>
		public float Value
		{
            get { return _value; }
            set { _value = value; }
		}

		#region Base Class Members
		public virtual void Initialize()
		{
			Text = "";
			Value = 0f;
		}
		#endregion

		#region Constructors and Destructor
		public ChordSize()
		{
			Initialize();
		}
		#endregion

		#region ICloneable Members

		public virtual object Clone()
		{
			ChordSize clone = new ChordSize();
			clone.Copy(this);
			return clone;
		}

		public virtual void Copy(ChordSize from)
		{
			if(from == null || this == from)
				return;
			Text = from.Text;
			Value = from.Value;
		}

		#endregion
	}
}
