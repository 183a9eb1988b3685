using System;
using System.ComponentModel;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Specifies a premade localized description of a PropertyDescriptor
	/// </summary>
	/// <remarks>Used to specify a premade LocalizationString</remarks>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class LocDescriptionAttribute : Attribute
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the LocDescriptionAttribute
		/// </summary>
		/// <param name="stringID">The ID of the localized content</param>
        public LocDescriptionAttribute(object stringID)
		{
            // A non-enum ID falls back to PropertyStrings.NotValid.
            if (stringID is Enum)
            {
                id = (Enum)stringID;
            }
            else
            {
                id = PropertyStrings.NotValid;
            }
		}

		/// <param name="stringID">The ID of the localized content</param>
		/// <param name="param">passed into a string.format into content</param>
        public LocDescriptionAttribute(object stringID, object param) : this (stringID)
		{
			passedParam = param;
		}

		/// <param name="stringID">The ID of the localized content</param>
		/// <param name="param">any array of passed into a string.format into content</param>
        public LocDescriptionAttribute(object stringID, object[] param) : this (stringID)
        {
            passedParams = param;
        }
		#endregion Constructors
        
        #region Methods

        /// <summary>
        /// Gets the premade name of a PropertyDescriptor
        /// </summary>
        /// <remarks>Referances a string from the LocalizationStrings</remarks>
        public virtual string Name
        {
            get
            {
                string str = Strings.Text(id);

                // Here the array wins over the single parameter, the reverse of
                // LocDisplayNameAttribute.
                if (passedParams != null)
                {
                    return String.Format(str, passedParams);
                }
                if (passedParam != null)
                {
                    return String.Format(str, passedParam);
                }
                return str;
            }
        }

        #endregion
        
        #region Fields
        private Enum id;

		//passed in to string.format the localization.
		private object passedParam;
		private object[] passedParams;
		#endregion
	}
}
