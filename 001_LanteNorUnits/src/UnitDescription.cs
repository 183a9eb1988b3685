namespace LanteNor.Units
{
    /// <summary>
    /// Descripción de la unidad seleccionada en un grupo de unidades
    /// </summary>
    public class UnitDescription
    {
        #region Constructor
        /// <summary>
        /// Nueva descripción de unidad
        /// </summary>
        /// <param name="unitCollection">Nombre del grupo de unidades</param>
        /// <param name="selectedUnit">Nombre de la unidad seleccionada</param>
        /// <param name="selectedprecision">Precisión seleccionada</param>
        public UnitDescription(string unitCollection, string selectedUnit, byte selectedprecision)
        {
            // Values are stored as given, with no check that the group or unit exists;
            // UnitContainer.SetUnit ignores unknown names.
            this.UnitCollection = unitCollection;
            SelectedUnit = selectedUnit;
            SelectedPrecision = selectedprecision;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Nombre del grupo de unidades
        /// </summary>
        public string UnitCollection { get; private set; }
        /// <summary>
        /// Nombre de la unidad seleccionada
        /// </summary>
        public string SelectedUnit { get; private set; }
        /// <summary>
        /// Precisión seleccionada
        /// </summary>
        public byte SelectedPrecision { get; private set; }
        #endregion
    }
}
