/*
 * A three-entry picker for Yes, No and As Needed, each node tagged with its YesNoAsNeededValue.
 * Entries are added in enum order so that indexes 0, 1 and 2 match Yes, No and AsNeeded. The
 * constructor and Value convert between index and value with explicit checks.
 */
using System;
using System.ComponentModel;


namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Generates a string picker
    /// </summary>
    [Serializable]
    [TypeConverter( typeof( StringPickerConverter ) )]
    public class YesNoAsNeeded : StringPicker, IEquatable<YesNoAsNeeded>
    {
        /// <summary>
        /// The numbers match the entry indexes used by the constructor and Value.
        /// </summary>
        public enum YesNoAsNeededValue
        {
            [LocDisplayName( PropertyStrings.Properties_Yes )]
            Yes = 0,
            [LocDisplayName( PropertyStrings.Properties_No )]
            No = 1,
            [LocDisplayName( PropertyStrings.Properties_AsNeeded )]
            AsNeeded = 2,
        }

        /// <summary>
        /// The default selection is Yes, unlike YesNo and OnOff, which default to false.
        /// </summary>
        public YesNoAsNeeded()
            : this( YesNoAsNeededValue.Yes ) { }
        
        public YesNoAsNeeded( YesNoAsNeededValue val )
            : this( val, 
            LormeNix.Infrastructure.Resources.Strings.Strings.Text( PropertyStrings.Properties_Yes),
            LormeNix.Infrastructure.Resources.Strings.Strings.Text( PropertyStrings.Properties_No ),
            LormeNix.Infrastructure.Resources.Strings.Strings.Text( PropertyStrings.Properties_AsNeeded)) { }

        public YesNoAsNeeded( YesNoAsNeededValue val, string yesString, string noString, string asNeededString )
        {
            Contents.Add( new StringPickerNode( yesString, YesNoAsNeededValue.Yes ) );
            Contents.Add( new StringPickerNode( noString, YesNoAsNeededValue.No ) );
            Contents.Add( new StringPickerNode( asNeededString, YesNoAsNeededValue.AsNeeded ) );

            // Any value other than Yes or No, including an undefined enum number such as 7,
            // selects index 2.
            if( val == YesNoAsNeededValue.Yes )
            {
                CurrentIndex = 0;
            }
            else if( val == YesNoAsNeededValue.No )
            {
                CurrentIndex = 1;
            }
            else
            {
                CurrentIndex = 2;
            }
        }
        public YesNoAsNeeded( YesNoAsNeeded src )
        {
            Contents = src.Contents;
            CurrentIndex = src.CurrentIndex;
        }

        public YesNoAsNeededValue Value
        {
            get 
            {
                // Any index other than 0 or 1 reads as AsNeeded.
                if( CurrentIndex == 0 )
                {
                    return YesNoAsNeededValue.Yes;
                }
                if( CurrentIndex == 1 )
                {
                    return YesNoAsNeededValue.No;
                }
                return YesNoAsNeededValue.AsNeeded;
            }
        }

        public static implicit operator YesNoAsNeededValue ( YesNoAsNeeded val )
        {
            return val.Value;
        }

        /// <summary>
        /// Only the selected values are compared; the labels are ignored.
        /// </summary>
        public bool Equals( YesNoAsNeeded other )
        {
            if( other == null )
            {
                return false;
            }
            return Value == other.Value;
        }
    }
}
