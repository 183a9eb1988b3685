namespace LormeNix.EntityTypes.Comparer
{
    using EntityTypes.Utility;

    /// <summary>
    /// Compares an <see cref="IEntityTypeData" />'s picture shape
    /// to see if it equals the the Northlight shape.
    /// </summary>
    internal class NorthlightShapeComparer : IEntityTypePropertyComparer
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
            get { return EntityTypeProperty.PictureNorthlightShape; }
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
            ITrussTypeData trussTypeData = data as ITrussTypeData;
            // A truss without chord data cannot be classified, so Unknown is returned rather than
            // NotEqual.
            if ((null == trussTypeData) || null == trussTypeData.TopChordData || null == trussTypeData.BottomChordData)
            {
                return ComparerResult.Unknown;
            }

            ComparerResult result = ComparerResult.NotEqual;

            // Northlight means a flat bottom chord and exactly three top chords: rising, then
            // vertical, then falling. Any other count is NotEqual.
            if (trussTypeData.BottomChordData.Count == 1 && trussTypeData.TopChordData.Count == 3 &&
                GeometryHelper.IsHorizontalPitch(trussTypeData.BottomChordData[0].Pitch) &&
                GeometryHelper.IsUpwardAnglePitch(trussTypeData.TopChordData[0].Pitch) &&
                GeometryHelper.IsVerticalPitch(trussTypeData.TopChordData[1].Pitch) &&
                GeometryHelper.IsDownwardAnglePitch(trussTypeData.TopChordData[2].Pitch))
            {
                result = ComparerResult.Equal;  
            }

            return result;
        }

        #endregion
    }

}
