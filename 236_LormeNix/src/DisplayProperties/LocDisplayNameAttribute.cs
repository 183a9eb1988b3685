using System;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Specifies a premade localized name of a PropertyDescriptor
    /// </summary>
    /// <remarks>Used to specify a premade LocalizationString</remarks>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class LocDisplayNameAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the LocDisplayNameAttribute class.
        /// </summary>
        /// <param name="stringID">The ID of the localized content</param>
        public LocDisplayNameAttribute(object stringID)
        {
            // Any ID that is not an enum falls back to PropertyStrings.NotValid rather than
            // throwing.
            if (stringID is Enum)
            {
                displayNameID = (Enum)stringID;
            }
            else
            {
                displayNameID = PropertyStrings.NotValid;
            }
        }

        /// <param name="stringID">The ID of the localized content</param>
        /// <param name="passedParam">An object to insert into the DisplayName</param>
        public LocDisplayNameAttribute(object stringID, object passedParam)
            : this(stringID)
        {
            displayParam = passedParam;
        }

        /// <param name="stringID">The ID of the localized content</param>
        /// <param name="passedParams">Objects to insert into the DisplayName</param>
        public LocDisplayNameAttribute(object stringID, object[] passedParams)
            : this(stringID)
        {
            displayParams = passedParams;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets the premade name of a PropertyDescriptor
        /// </summary>
        /// <remarks>Referances a string from the LocalizationStrings</remarks>
        public virtual string Name
        {
            get
            {
                // Text is looked up on every read, so the name follows the current language.
                string str = Strings.Text(displayNameID);
                // A single parameter takes priority; the array is used only when no single
                // parameter was given.
                if (displayParam != null)
                {
                    return String.Format(str, displayParam);
                }
                if (displayParams != null)
                {
                    return String.Format(str, displayParams);
                }
                return str;
            }
        }


        /// <summary>
        /// Determines whether two LocDisplayNameAttribute instances are equal.
        /// </summary>
        /// <param name="obj">The System.Object to test the value equality of.</param>
        /// <returns>True if the value of the specified instance is equal to the current System.Object.</returns>
        public override bool Equals(object obj)
        {
            //equal references
            if (this == obj)
            {
                return true;
            }

            //check if the obj is of the same type we are. (and not null since this is the last condition)
            LocDisplayNameAttribute attr = obj as LocDisplayNameAttribute;

            //do the values match
            return (attr != null) &&
                (attr.displayNameID.Equals(displayNameID)) &&
                (Object.Equals(attr.displayParam, displayParam)) &&
                (Object.Equals(attr.displayParams, displayParams));
        }

        /// <summary>
        /// Returns the hash code for this attribute
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Mixes the ID and parameters with fixed multipliers; unchecked overflow only wraps
            // around.
            int hash = 64333 + displayNameID.GetHashCode() * 39443;

            if (displayParam != null)
            {
                hash += (displayParam.GetHashCode() * 35983);
            }

            if (displayParams != null)
            {
                hash += (displayParams.GetHashCode() * 53101);
            }

            return hash;
        }

        private Enum displayNameID;
        private object displayParam;
        private object[] displayParams;
        #endregion
    }
}
