using System;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Type representing the string property of the ellipse plate polygon vertices
    /// </summary>
    public sealed class PolygonVerticesPropertyType : StringPropertyType
    {
        // Fields
        static readonly Guid _id = new Guid( "D1157A26-3F45-4BF4-B29A-E2F1440EE6F8");

        /// <summary>
        /// Constructor
        /// </summary>
        public PolygonVerticesPropertyType()
        {
        }

        /// <summary>
        /// This identifier links the type to its stored record. Keep it constant once values have
        /// been saved.
        /// </summary>
        public override Guid PropertyTypeID 
        { 
            get { return _id; }
        }

        /// <summary>
        /// Gets the file name of the data that is stored in the database per property value.
        /// </summary>
        /// <value>The name of the field.</value>
        public override string FieldName
        {
            get
            {
                // This is the persisted field name. Renaming it breaks access to values already
                // stored under it.
                return "PolygonVertices";
            }
        }

        /// <summary>
        /// Gets the name of the field as is seen by the user
        /// </summary>
        /// <value>The name of the display.</value>
        public override string DisplayName
        {
            get
            {
                // This is a lookup key, since IsResourceString returns true. The resource file
                // must define it.
                return "LormeNixProperty_PolygonVertices";
            }
        }

        /// <summary>
        /// Whether this string property is a resource string
        /// </summary>
        /// <value>True if this is a resource string, false otherwise</value>
        public override bool IsResourceString
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Determines whether this instance is filterable.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is filterable; otherwise, <c>false</c>.
        /// </value>
        public bool IsFilterable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The string format for the property value
        /// </summary>
        /// <value>A specific string format to be used to display the value</value>
        public override string PropertyValueResString
        {
            get
            {
                // An empty format means the vertex string has no special format key applied when
                // it is displayed.
                return string.Empty;
            }
        }
    }
}
