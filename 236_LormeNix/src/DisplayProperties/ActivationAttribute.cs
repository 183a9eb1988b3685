using System;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// The base attribute for create property attributes that are licensing dependant.
    /// 
    /// will define the read only, visability, edit ability of the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public abstract class ActivationAttribute : Attribute
    {
        /// <summary>
        /// Is the contained property able to be edited via the current licensing
        /// state.
        /// </summary>
        public abstract bool IsPropertyLicensedForEdit { get; }

        /// <summary>
        /// Does the class level license state say the property is licensed to be visable
        /// </summary>
        public abstract bool IsPropertyClassLicensedBrowsable { get; }

        /// <summary>
        /// Does the class level license state say that the property is licensed to be read only
        /// </summary>
        public abstract bool IsPropertyClassLicensedReadonly { get; }

        /// <summary>
        /// Is the contained property visable via the current licensing
        /// state. targeted at properties alone, since their visabillity state
        /// would need to be toggled just like their read only state is.
        /// 
        /// assumed true for default behavior where by this would not be used.
        /// </summary>
        public virtual bool IsPropertyLicensedBrowsable
        {
            // Returns true unless a subclass overrides it, so the property stays visible by
            // default.
            get { return true; }
        }
    }
}
