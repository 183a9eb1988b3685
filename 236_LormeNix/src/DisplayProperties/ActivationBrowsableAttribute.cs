using System;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// The base class of to make a property browsable or not, depending on the
    /// current state of activation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public abstract class ActivationBrowsableAttribute : Attribute
    {
        /// <summary>
        /// If it browsable for the current state of activation
        /// </summary>
        public abstract bool BrowsableForCurrentActivation { get; }
    }
}
