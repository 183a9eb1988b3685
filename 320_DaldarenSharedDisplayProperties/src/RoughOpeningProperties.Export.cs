namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What the IFC and MCAD exports read of an opening's settings: a door or a window, and its
    /// rough size.
    /// </summary>
    public partial class RoughOpeningProperties : Daldaren.ServiceInterfaces.IFCExporter.IRoughWallOpeningSettings
    {
        public bool IsDoor
        {
            get { return Type == OpeningType.Door; }
        }
    }
}
