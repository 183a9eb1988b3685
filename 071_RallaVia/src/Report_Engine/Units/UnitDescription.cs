namespace RallaVia.Report_Engine.Units
{
    /// <summary>
    /// Snapshot of a group's display settings: group name, selected unit name and decimal
    /// precision.
    /// </summary>
    public class UnitDescription
    {
        /// <summary>
        /// Values are fixed at construction; the setters are private.
        /// </summary>
        public UnitDescription(
            string unitCollection,
            string selectedUnit,
            byte selectedprecision)
        {
            UnitCollection = unitCollection;
            SelectedUnit = selectedUnit;
            SelectedPrecision = selectedprecision;
        }

        /// <summary>
        /// Gets the unit collection.
        /// </summary>
        /// <value>The unit collection.</value>
        public string UnitCollection { get; private set; }

        /// <summary>
        /// Gets the selected unit.
        /// </summary>
        /// <value>The selected unit.</value>
        public string SelectedUnit { get; private set; }

        /// <summary>
        /// Gets the selected precision.
        /// </summary>
        /// <value>The selected precision.</value>
        public byte SelectedPrecision { get; private set; }
    }
}
