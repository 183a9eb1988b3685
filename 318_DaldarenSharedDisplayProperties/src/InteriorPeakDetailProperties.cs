/*
 * Holds an interior peak's chord flag and peak style, and provides the copying, comparison,
 * sorting and serialization that the display wrapper and settings code rely on. A new object
 * starts on the bottom chord with the Open style. Objects can be built from another instance or
 * from any IRoofInteriorPeakData, including the display wrapper. Serialization passes the whole
 * object to SerializeHelper in both directions.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using Daldaren.Interfaces;
using Daldaren.Serialization;

#endregion

namespace Daldaren.Shared.DisplayProperties
{
    #region InteriorPeakDetailProperties class definition

    /// <summary>
    /// Contains the stored information for an interior peak detail:
    /// the chord it lies on and the peak style.
    /// </summary>
    [System.Serializable()]
    public class InteriorPeakDetailProperties : PropertiesBase, IPersist, ISerializable, IRoofTrussDetailProperty, IComparable
    {
        #region public properties

        /// <summary>
        /// Field initializers run before every constructor body, including the deserialization one,
        /// so this flag starts true unless a constructor or SerializeHelper changes it.
        /// </summary>
        private bool isBottomChord = true;
        public bool IsBottomChord
        {
            get { return isBottomChord; }
            set { isBottomChord = value; }
        }

        private InteriorPeakStyle peakStyle;
        public InteriorPeakStyle PeakStyle
        {
            get { return peakStyle; }
            set { peakStyle = value; }
        }

        #endregion

        public InteriorPeakDetailProperties()
        {
            isBottomChord = true;
            peakStyle = InteriorPeakStyle.Open;
        }

        /// <summary>
        /// this() sets the defaults first, and then both fields are overwritten from src.
        /// </summary>
        public InteriorPeakDetailProperties(InteriorPeakDetailProperties src) : this()
        {
            isBottomChord = src.IsBottomChord;
            peakStyle = src.PeakStyle;
        }

        /// <summary>
        /// This does not chain to this(); both fields come from detailData.
        /// DisplayInteriorPeakDetailProperties implements this interface, so a wrapper can be
        /// passed here.
        /// </summary>
        public InteriorPeakDetailProperties(IRoofInteriorPeakData detailData)
        {
            isBottomChord = detailData.IsBottomChord;
            peakStyle = detailData.PeakStyle;
        }

        #region ICustomDetailProperties members

        /// <summary>
        /// Resets all default values to a default state
        /// </summary>
        public override void InitializeDefaultValues()
        {
            isBottomChord = true;
            peakStyle = InteriorPeakStyle.Open;
        }

        /// <summary>
        /// Copies the properties from one object over to another
        /// </summary>
        /// <returns>A copy of this object</returns>
        public IRoofTrussDetailProperty Copy()
        {
            return new InteriorPeakDetailProperties(this);
        }

        /// <summary>
        /// Compares two objects, returns true if they are the same
        /// </summary>
        public bool SameDetailProperties(object obj)
        {
            InteriorPeakDetailProperties rightSide = obj as InteriorPeakDetailProperties;

            // Returns false for null or any other type; otherwise both the chord flag and the
            // style must match.
            return ((rightSide != null) &&
                (IsBottomChord == rightSide.IsBottomChord) &&
                (peakStyle == rightSide.PeakStyle));
        }

        #endregion

        #region IComparable implementation

        public int CompareTo(object otherProperties)
        {
            int returnValue = 0;
            if (otherProperties is InteriorPeakDetailProperties)
            {
                var dispProps = (InteriorPeakDetailProperties)otherProperties;
                // Boolean CompareTo orders false before true, so top-chord peaks sort ahead of
                // bottom-chord ones. Ties are broken by the enum order of PeakStyle.
                returnValue = IsBottomChord.CompareTo(dispProps.IsBottomChord);
                if (returnValue == 0)
                {
                    returnValue = PeakStyle.CompareTo(dispProps.PeakStyle);
                }
            }
            // A null argument or an object of another type returns 0, which counts as equal in a
            // sort.
            return returnValue;
        }

        #endregion


        #region ISerializable implementation

        /// <summary>
        /// Deserialization Constructor
        /// </summary>
        protected InteriorPeakDetailProperties(SerializationInfo info, StreamingContext context)
        {
            // The body does not chain to this(), so any field SerializeHelper does not set keeps
            // its initializer or default value.
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Serialization Method.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion

    }

    #endregion
}
