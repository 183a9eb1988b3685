// Stand-in for ADODB.Fields and ADODB.Field of the ADO interop assembly: named values, read and
// written by name, which hold once set.
using System.Collections.Generic;

namespace ADODB
{
    public class Field
    {
        public object Value { get; set; }
    }

    public class Fields
    {
        private readonly Dictionary<string, Field> _fields = new Dictionary<string, Field>();

        /// <summary>The named field; a name not set before starts empty.</summary>
        public Field this[object index]
        {
            get
            {
                string name = (string)index;
                if (!_fields.TryGetValue(name, out Field field))
                {
                    field = new Field();
                    _fields.Add(name, field);
                }
                return field;
            }
        }

        /// <summary>Commits the values set; here they hold from the moment they are set.</summary>
        public void Update()
        {
        }
    }
}
