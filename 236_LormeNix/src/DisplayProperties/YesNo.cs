/*
 * A two-entry picker whose first entry means true and second means false, showing localized Yes
 * and No by default or labels the caller supplies. Value, the bool conversion and Equals all
 * depend on whether index 0 is selected.
 */
using System;
using System.ComponentModel;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.DisplayProperties
{
	[Serializable]
	[TypeConverter( typeof( BoolStringPickerConverter ) )]
	public class YesNo : StringPicker, IEquatable<YesNo>
	{
		public YesNo() : this( false ){}
	    public YesNo( bool b )
			: this( b, LormeNix.Infrastructure.Resources.Strings.Strings.Text( PropertyStrings.Properties_Yes), LormeNix.Infrastructure.Resources.Strings.Strings.Text(PropertyStrings.Properties_No) ) {}
            	
        public YesNo( bool b, string trueString, string falseString )
		{
			Contents.Add( new StringPickerNode (trueString , true));
            Contents.Add( new StringPickerNode (falseString , false));
			CurrentIndex = (b ? 0 : 1);
		}

		public YesNo( YesNo src )
		{
			Contents = src.Contents;
			CurrentIndex = src.CurrentIndex;
		}

		public bool Value
		{
			get { return ( CurrentIndex == 0 ); }
		}

		public static implicit operator bool ( YesNo val )
		{
			return val.Value;
		}

		/// <summary>
		/// Only the selection is compared, so pickers with different labels that both have their
		/// first entry selected are equal.
		/// </summary>
		public bool Equals( YesNo other )
		{
			if( other == null )
			{
				return false;
			}
			return Value == other.Value;
		}
	}
}
