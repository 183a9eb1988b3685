using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using LormeNix.ModeledTruss.LayinGableStudOptions;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Truss
{
    /// <summary>
    /// This class is used to contain data about how to align jacks to gable studs when rebuilding the truss.
    /// </summary>
    [Serializable]
    public class LayinGableStudOptions : ILayinGableStudOptions, ISerializable
    {
        #region Private Variables
        /// <summary>
        /// Defaults come from initialize(): no jack alignment, no jack list, standard spacing, 24
        /// inch stud spacing and 8 inch minimum stud length.
        /// </summary>
        private bool _alignWithJacks;
        private List<Point2D> _jackLocations;
        private SpacingMethod _spacingMethod;
        private float _studSpacing;
        private float _minimumStudLength;

        #endregion

        /// <summary>
        /// Sets data to default values.
        /// </summary>
        public LayinGableStudOptions()
        {
            initialize();
        }

        /// <summary>
        /// This is used when reading an analysis that is not filed.
        /// </summary>
        /// <param name="layinGableStudOptions"></param>
        /// <param name="rebuildTrussCommand"></param>
        public LayinGableStudOptions(ILayinGableStudOptions layinGableStudOptions, bool rebuildTrussCommand)
        {
            _alignWithJacks = layinGableStudOptions.AlignWithJacks;
            _spacingMethod = layinGableStudOptions.SpacingMethod;
            _studSpacing = layinGableStudOptions.StudSpacing;
            _minimumStudLength = layinGableStudOptions.MinimumStudLength;

            // Only a source that holds a live truss is asked to look its jacks up again, and only
            // for a rebuild; plain data sources keep the jack list they were given.
            if (rebuildTrussCommand && layinGableStudOptions.ContainsTrussAndNotJustData)
            {
                layinGableStudOptions.ForceJackLookup();
            }

            // Jack locations are read after the optional lookup so the copy holds the refreshed
            // points. A null JackLocations from the source throws here.
            _jackLocations = layinGableStudOptions.JackLocations.ToList();
        }
        public bool AlignWithJacks
        {
            get
            {
                return _alignWithJacks;
            }
            set
            {
                _alignWithJacks = value;
            }
        }

        public List<Point2D> JackLocations
        {
            get
            {
                return _jackLocations;
            }
            set
            {
                _jackLocations = value;
            }
        }

        public SpacingMethod SpacingMethod
        {
            get
            {
                return _spacingMethod;
            }
            set
            {
                _spacingMethod = value;
            }
        }

        public float StudSpacing
        {
            get
            {
                return _studSpacing;
            }
            set
            {
                _studSpacing = value;
            }
        }

        public float MinumumStudLength
        {
            get
            {
                return _minimumStudLength;
            }
            set
            {
                _minimumStudLength = value;
            }
        }
        /// <summary>
        /// When aligning with jacks, the spacing method is not compared, but the jack X positions
        /// are compared in order, so the same jacks in another order count as different. When not
        /// aligning, the jack list is ignored. A null compare throws.
        /// </summary>
        public bool AreSame(LayinGableStudOptions compare)
        {
            if (_alignWithJacks != compare._alignWithJacks)
            {
                return false;
            }
            if (_alignWithJacks)
            {
                if (!Tolerance.IsNearEqual(_studSpacing, compare._studSpacing) ||
                    !Tolerance.IsNearEqual(_minimumStudLength, compare._minimumStudLength))
                {
                    return false;
                }

                // if jack locations not valid.
                if (_jackLocations == null || compare._jackLocations == null)
                {
                    return false;
                }

                // if jack locations counts are not the same.
                if (_jackLocations.Count != compare._jackLocations.Count)
                {
                    return false;
                }

                // only 1 jack and is a valid X.
                if (_jackLocations.Count == 1)
                {
                    if (!Tolerance.IsNearEqual(_jackLocations[0].X, compare._jackLocations[0].X))
                    {
                        return false;
                    }
                }

                // if all X's are not the same.
                if (_jackLocations.Count > 1)
                {
                    for (int i = 0; i < _jackLocations.Count; i++)
                    {
                        if (!Tolerance.IsNearEqual(_jackLocations[i].X, compare._jackLocations[i].X))
                        {
                            return false;
                        }
                    }
                }

                // if all counts and X's are the same.
                // return true
            }
            else
            {
                // not aligning jacks.
                if (!Tolerance.IsNearEqual(_studSpacing, compare._studSpacing) || !Tolerance.IsNearEqual(_minimumStudLength, compare._minimumStudLength))
                {
                    return false;
                }

                if (_spacingMethod != compare._spacingMethod)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// copy
        /// </summary>
        /// <param name="from">The LayinGableStudOptions to be copied into this.</param>
        public void Copy(LayinGableStudOptions from)
        {
            if (from == null || this == from)
            {
                return;
            }

            _alignWithJacks = from._alignWithJacks;
            // The list is shared with the source, not copied, so a later change to the list
            // through either object shows in both.
            _jackLocations = from._jackLocations; // we don't want default values here. If a user selects not to align the jacks, we don't want to doubly delete the selected jacks
            _spacingMethod = from._spacingMethod;
            _studSpacing = from._studSpacing;
            _minimumStudLength = from._minimumStudLength;
        }

        #region Private Methods
        private void initialize()
        {
            _alignWithJacks = false;
            _jackLocations = null;
            _spacingMethod = LormeNix.ModeledTruss.LayinGableStudOptions.SpacingMethod.Standard;
            // Both lengths are in the units of Constants.Length.Inch, for example 24 * Inch gives
            // a stud spacing of two feet.
            _studSpacing = (float)Constants.Length.Inch * 24;
            _minimumStudLength = (float)Constants.Length.Inch * 8;
        }
        #endregion

        #region ILayinGableStudOptions
        bool ILayinGableStudOptions.AlignWithJacks => _alignWithJacks;

        SpacingMethod ILayinGableStudOptions.SpacingMethod => _spacingMethod;

        float ILayinGableStudOptions.StudSpacing => _studSpacing;

        float ILayinGableStudOptions.MinimumStudLength => _minimumStudLength;

        /// <summary>
        /// This gives an empty array when no jack list has been set, which is the default state
        /// after the parameterless constructor.
        /// </summary>
        Point2D[] ILayinGableStudOptions.JackLocations => _jackLocations?.ToArray() ?? new Point2D[0];

        /// <summary>
        /// This object only holds data, so a rebuild never asks it to look up jacks.
        /// </summary>
        bool ILayinGableStudOptions.ContainsTrussAndNotJustData => false;

        void ILayinGableStudOptions.ForceJackLookup()
        {
        }
        #endregion

        #region ISerializable Members
        /// <summary>
        /// Fields are restored by SerializationHelper by reflection, so the field names above form
        /// the saved format, and renaming one breaks reading older saved data.
        /// </summary>
        public LayinGableStudOptions(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion
    }
}
