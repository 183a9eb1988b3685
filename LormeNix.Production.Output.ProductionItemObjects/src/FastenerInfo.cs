namespace LormeNix.Production.Output.ProductionItemObjects
{
    /// <summary>
    /// A fastener of an output scheme: its material name and the machine's id for it, as the
    /// scheme keeps them (SchemeDef.FastenerList), and whether it is chosen in the fastener picker.
    /// </summary>
    public class FastenerInfo
    {
        public string Name { get; set; }

        public string Id { get; set; }

        public bool Selected { get; set; }

        public bool RowIsEnabled { get; set; }
    }
}
