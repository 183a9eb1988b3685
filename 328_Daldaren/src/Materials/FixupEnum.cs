namespace Daldaren.Materials
{
    /// <summary>
    /// The use kinds that older saved shear panels hold under "useType"; InventoryShearPanel
    /// reads them and folds each into a line, outback or solid panel.
    /// </summary>
    internal enum FixupEnum
    {
        CraneCore,
        Elevator,
        FirePit,
        GenericWall,
        PavillionBaseEnclosure,
        PoolDeck,
        GenericMaterial
    }
}
