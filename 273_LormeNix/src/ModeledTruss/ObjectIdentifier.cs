using System;

namespace LormeNix.ModeledTruss
{
    /// <summary>
    /// An identifier for specific objects widely used throughout TrussDesignEngine.
    /// </summary>
    [Serializable]
    public class ObjectIdentifier
    {
        #region Constructors...

        /// <summary>
        /// Constructor accepting two values.
        /// </summary>
        /// <param name="guid">Guid value.</param>
        /// <param name="lbl">Text value.</param>
        public ObjectIdentifier(Guid guid, string lbl)
        {
            // Both values are readonly and unchecked, so a null label or an empty Guid is kept as
            // given.
            objectID = guid;
            label = lbl;
        }
        #endregion // Constructors...

        #region Properties...

        /// <summary>
        /// The label display text.
        /// </summary>
        public string Label
        {
            get { return label; }
        }

        /// <summary>
        /// The unique identifier for this object. This convention will simplify Object inheritance implementation.
        /// </summary>
        public Guid ObjectID
        {
            get { return objectID; }
        }
        #endregion // Properties...

        #region Attributes...
        /// <summary>
        /// Serializable, so renaming these fields can affect stored data that was written with the
        /// standard serializers.
        /// </summary>
        private readonly string label;
        private readonly Guid objectID;
        #endregion // Attributes...
    }
}
