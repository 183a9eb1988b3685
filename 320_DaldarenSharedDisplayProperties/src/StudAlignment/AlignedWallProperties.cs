namespace Daldaren.Shared.DisplayProperties.StudAlignment
{
    using System;
    using DisplayProperties.Grouping;
    using LormeNix.DisplayProperties;
    using Daldaren.Serialization;
    using System.Runtime.Serialization;

    /// <summary>
    /// This class contains the current properties of the aligned walls to be added.
    /// </summary>
    [Serializable]
    public class AlignedWallProperties : GroupedEntityProperties
    {
        /// <summary>
        /// NonSerialized keeps this field out of standard field serialization, so any saved level
        /// has to be restored by other means.
        /// </summary>
        [NonSerialized]
        private string level;
        public string Level
        {
            get { return level; }
            set
            {
                level = value;
            }
        }

        public AlignedWallProperties()
        {
            this.InitializeDefaultValues();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theEntityID">Entity Unique ID</param>
        /// <param name="theEntityName">Entity Name</param>
        public AlignedWallProperties(Guid theEntityID, string theEntityName)
            : base(theEntityID, theEntityName)
        {
        }

        /// <summary>
        /// Create a copy of the AlignedWallProperties
        /// Does a shallow copy of base class variables followed by deep copy copied in current class.
        /// </summary>
        /// <param name="sourceProps">Source Object</param>
        protected AlignedWallProperties(AlignedWallProperties sourceProps)
            : base(sourceProps)
        {
            // A null source falls back to the defaults instead of copying a level.
            if (null != sourceProps)
            {
                // optional parameters which need to be initialized.
                this.Level = sourceProps.Level;
            }
            else
            {
                InitializeDefaultValues();
            }
        }

        /// <summary>
        /// Creates display properties.
        /// </summary>
        /// <returns>Display properties.</returns>
        public override DisplayGroupedEntityProperties CreateDisplayProps()
        {
            return new DisplayAlignedWallProperties(this);
        }

        /// <summary>
        /// Deep Copy
        /// </summary>
        /// <returns>copy of current instance</returns>
        public override GroupedEntityProperties CreateCopy()
        {
            // Goes through the copy constructor so that Level is carried into the copy along with
            // the base values.
            return new AlignedWallProperties(this);
        }

        /// <summary>
        /// Initializes the default values.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            // Base defaults go first, so the level set next is this class's own.
            base.InitializeDefaultValues();
            level = "1st Floor";
        }

        /// <summary>
        /// Deserialization constructor; reads the stored fields back into this instance.
        /// </summary>
        /// <param name="info">Data</param>
        /// <param name="context">Source</param>
        private AlignedWallProperties(SerializationInfo info, StreamingContext context)
        {
            // Keep the (SerializationInfo, StreamingContext) signature even though it is private,
            // because deserialization finds this constructor by that signature.
            SerializeHelper.DataIn(this, info, context);
        }
    }
}
