/*
 * Pairs a fixed id with an editable text value. Id can only be given through the constructor,
 * while Value is written through the base Set method.
 */
using System;
using System.Linq.Expressions;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Common.BusinessEntities
{
    [Serializable]
    public class IdValuePair : ObservableObject
    {
        private Guid _id;
        private string _value;
        
        public Guid Id
        { 
            get
            {
                return _id;
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                Set(ref _value, value);
            }
        }

        public IdValuePair(Guid id, string value)
        {
            _id = id;
            _value = value;
        }
    }
}
