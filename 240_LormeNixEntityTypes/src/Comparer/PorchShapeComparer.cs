namespace LormeNix.EntityTypes.Comparer
{
    using System.Collections.Generic;
    using EntityTypes.Utility;

    /// <summary>
    /// Compares an <see cref="IEntityTypeData" />'s picture shape
    /// to see if it equals the the Porch/Valley shape.
    /// </summary>
    internal class PorchShapeComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        /// <summary>
        /// Gets the entity property that this comparer compares.
        /// </summary>
        /// <value>
        /// The entity prop.
        /// </value>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.PoolPorchShape; }
        }

        /// <summary>
        /// Returns the precedence hint that this comparer has when comparing.
        /// </summary>
        /// <value>
        /// The compare precedence.
        /// </value>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        /// <summary>
        /// Compares an entity type picture shape against the type of property.
        /// </summary>
        /// <param name="data">
        /// The entity's data.
        /// </param>
        /// <param name="editorSettings">
        /// The editor settings.
        /// </param>
        /// <returns>
        /// A value of equal if the entity is the same shape
        /// as the property; not equal, (or unknown if some
        /// required information is missing).
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            // The type check duplicates the null test below; either route returns Unknown for
            // non-truss data.
            if ((null == data) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }

            ITrussTypeData trussTypeData = data as ITrussTypeData;
            if ((null == trussTypeData) || null == trussTypeData.TopChordData || null == trussTypeData.BottomChordData)
            {
                return ComparerResult.Unknown;
            }

            bool match = false;

            if (trussTypeData.BottomChordData.Count == 1 && GeometryHelper.IsHorizontalPitch(trussTypeData.BottomChordData[0].Pitch) && (trussTypeData.TopChordData.Count >= 2 && trussTypeData.TopChordData.Count <= 5))
            {
                // Angles are taken in increasing order, not chord order, so the checks below
                // concern the sorted pitches.
                List<float> angles = GeometryHelper.GetChordAnglesIncreasing(trussTypeData.TopChordData);

                // The two smallest angles must both rise, with the second steeper than the first.
                if (GeometryHelper.IsUpwardAnglePitch(angles[0]) && GeometryHelper.IsSteeperPitch(angles[1], angles[0]))
                {
                    switch (angles.Count)
                    {
                        case 2:
                            match = true;
                            break;

                        case 3:
                            match = GeometryHelper.IsHorizontalPitch(angles[2]) || GeometryHelper.IsDownwardAnglePitch(angles[2]);
                            break;
                        case 4:
                        case 5:
                            // A flat chord in the middle of five sorted angles is dropped, so the
                            // four remaining are tested for mirror symmetry the same way as a
                            // four-chord truss.
                            if (angles.Count == 5 && GeometryHelper.IsHorizontalPitch(angles[2]))
                            {
                                angles.RemoveAt(2);
                            }

                            if (angles.Count == 4)
                            {
                                // Outer and inner pairs must each be the same pitch in opposite
                                // directions. A five-angle list without a flat middle stays at
                                // five and never matches.
                                match = GeometryHelper.IsSamePitchInOppositeDirection(angles[0], angles[3]) && GeometryHelper.IsSamePitchInOppositeDirection(angles[1], angles[2]);
                            }

                            break;
                    }
                }
            }

            return match ? ComparerResult.Equal : ComparerResult.NotEqual;
        }

        #endregion
    }

}
