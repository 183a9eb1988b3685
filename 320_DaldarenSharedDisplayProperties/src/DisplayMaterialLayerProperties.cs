namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A wall's layers of material as its settings show them. What the panel elevation reports
    /// (part 186) read of it: how many layers a face of a wall may hold.
    /// </summary>
    public partial class DisplayMaterialLayerProperties
    {
        /// <summary>
        /// The most layers of material on one face of a wall: each face's layers take one bit each
        /// of the material layer line ids, the primary face bits 0 to 7 and the secondary face the
        /// eight after (layer n of the secondary face is bit n + 7).
        /// </summary>
        public static int GetMaximumLayerNumber => 8;
    }
}
