/*
 * Field attribute carrying a Guid parsed from its string argument; null throws
 * ArgumentNullException, and an unparsable string throws from the Guid constructor.
 */
using System;

namespace LormeNix.Foundation.Utilities
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FieldGuidAttribute : Attribute
    {
        private readonly Guid _value;


        public FieldGuidAttribute(string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }


            _value = new Guid(id);
        }


        #region Properties
        public Guid Value
        {
            get
            {
                return _value;
            }
        }
        #endregion
    }
}
