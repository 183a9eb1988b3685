using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Runtime.Serialization;

namespace LormeNix.Engineering.BuildingCode.ASCE
{
    /// <summary>
    /// The custom ISerializable path saves and restores the fields by reflection through
    /// SerializationHelper. Renaming a field may stop older saved data from loading into it.
    /// </summary>
    [Serializable()]
    public class WallBracingChecks : PropertiesBase, ISerializable
    {
        /// <summary>
        /// Bracing checks are off by default.
        /// </summary>
        private bool considerWallBracing;

        public bool ConsiderWallBracing
        {
            get { return considerWallBracing; }
            set { considerWallBracing = value; }
        }

        private WallBracingProjectType projectType = WallBracingProjectType.DetachedOne;

        public WallBracingProjectType ProjectType
        {
            get { return projectType; }
            set { projectType = value; }
        }

        /// <summary>
        /// The grid offers only 1 to 3 stories, but this setter accepts any integer.
        /// </summary>
        private int numberOfStories = 1;

        public int NumberOfStories
        {
            get { return numberOfStories; }
            set { numberOfStories = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WallBracingChecks"/> class.
        /// </summary>
        public WallBracingChecks() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WallBracingChecks"/> class.
        /// </summary>
        public WallBracingChecks(WallBracingChecks propsToCopy) : base()
        {
            // Only these three fields are copied; any field added later must be added here too.
            considerWallBracing = propsToCopy.considerWallBracing;
            numberOfStories = propsToCopy.numberOfStories;
            projectType = propsToCopy.projectType;
        }

        /// <summary>
        /// Notification from the parent warning that the property should re-initialize all defaults.
        /// </summary>
        public override void InitializeDefaultValues() { }

        #region ISerializable

        /// <summary>
        /// All fields are written by the helper, so new fields are saved without any change here.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WallBracingChecks"/> class.
        /// </summary>
        private WallBracingChecks(SerializationInfo info, StreamingContext context)
        {
            // The default field values above apply only where the saved data has no entry for a
            // field.
            SerializationHelper.SetFields(this, info, context);
        }
        #endregion ISerializable
    }
}
