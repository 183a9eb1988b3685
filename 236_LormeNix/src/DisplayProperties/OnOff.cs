/*
 * A two-entry picker holding the localized On and Off strings, where index 0 means true and index
 * 1 means false. Value and the implicit bool conversion both read that index.
 */
using System;
using System.ComponentModel;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.DisplayProperties
{
    [Serializable]
    [TypeConverter( typeof( BoolStringPickerConverter ) )]
    public class OnOff : StringPicker
    {
        public OnOff() : this( false ) { }
        
        public OnOff( bool b ) 
        {
            Contents.Add( new StringPickerNode( LormeNix.Infrastructure.Resources.Strings.Strings.Text(PropertyStrings.Properties_On),true ) );
            Contents.Add( new StringPickerNode( LormeNix.Infrastructure.Resources.Strings.Strings.Text( PropertyStrings.Properties_Off), false ) );
            CurrentIndex = (b ? 0 : 1);
        }

        public OnOff( OnOff src )
        {
            Contents = src.Contents;
            CurrentIndex = src.CurrentIndex;
        }

        public bool Value
        {
            get { return ( CurrentIndex == 0 ); }
        }

        /// <summary>
        /// A null OnOff throws NullReferenceException here, because Value is read directly.
        /// </summary>
        public static implicit operator bool( OnOff val )
        {
            return val.Value;
        }
    }
    
}
