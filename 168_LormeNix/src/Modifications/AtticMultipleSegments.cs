using System;

namespace LormeNix.Modifications
{
    /// <summary>
    /// This Class is used if there is a need to store the attic multiple segments information. 
    /// E.g.When user cancels his input for Multiple Segments, this class is used to restore the 
    /// Previosly entered Multiple Segments.
    /// </summary>
    [Serializable]
    public class AtticMultipleSegments : ICloneable
    {
        private ProfileSegmentInfoList atticProfSubSegments = new ProfileSegmentInfoList();
        /// <summary>
        /// Gets and sets Profile Multiple Segments Information
        /// </summary>
        public ProfileSegmentInfoList AtticProfSubSegments
        {
            get { return atticProfSubSegments; }
            // Null assignments are ignored, so the list is never null.
            set { if (value != null) atticProfSubSegments = value; }
        }

        private ProfAtticPointsList atticProfSubSegPoints = new ProfAtticPointsList();

        /// <summary>
        /// Gets and Sets Profile Multiple Segments Points
        /// </summary>
        public ProfAtticPointsList AtticProfSubSegPoints
        {
            get { return atticProfSubSegPoints; }
            // Null assignments are ignored, so the points list is never null.
            set { if (value != null) atticProfSubSegPoints = value; }
        }

        /// <summary>
        /// Parameterless constructior of the class which set the default values.
        /// </summary>
        public AtticMultipleSegments()
        {
            // Init runs after the field initializers, so the lists already exist when it clears
            // them.
            Init();
        }
        /// <summary>
        /// This funcation is used to set the default values of the class.
        /// </summary>
        public void Init()
        {
            //Profile Multiple Segments Information
            for (int cnt = atticProfSubSegments.Count - 1; cnt >= 0; cnt--)
            {
                // Removes from the end so indices of remaining items do not shift while looping.
                atticProfSubSegments.RemoveAt(cnt);
            }
            //Profile Multiple Segments Points
            atticProfSubSegPoints.Clear();
        }

        #region IClonable Methods

        /// <summary>
        /// Shallow Copy Method which returns an shallow copy of the current instance.
        /// </summary>
        /// <returns>Shallow Copy of the current instance</returns>
        public virtual object Clone()
        {
            // MemberwiseClone shares the lists, so each one is replaced with its own clone to keep
            // edits to the copy from reaching the saved state.
            AtticMultipleSegments clone = (AtticMultipleSegments)this.MemberwiseClone();
            clone.AtticProfSubSegments = (ProfileSegmentInfoList)this.atticProfSubSegments.Clone();
            clone.AtticProfSubSegPoints = (ProfAtticPointsList)this.atticProfSubSegPoints.Clone();
            return clone;
        }
        /// <summary>
        /// Copy Method which makes a copy of the passed argument instance to the current instance.
        /// </summary>
        /// <param name="from">Source Profile Attic to Copy</param>
        public virtual void Copy(AtticMultipleSegments from)
        {
            // Copies into the existing lists rather than replacing them, so outside references to
            // those lists see the restored content.
            if (from == null || this == from)
                return;
            this.AtticProfSubSegments.Copy(from.AtticProfSubSegments);
            this.AtticProfSubSegPoints.Copy(from.AtticProfSubSegPoints);
        }
        #endregion
    }
}
