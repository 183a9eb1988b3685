namespace Daldaren.Engineering
{
    /// <summary>
    /// The kind of a cantilever's reinforcement, as part 215's ICantileverReinforcement carries it.
    /// </summary>
    public enum CantileverReinforcementType
    {
    }
}
