namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    internal enum SupportLocation
    {
        End,
        Intermediate,
        Interior = Intermediate,
        END = End,
        INTERIOR = Intermediate
    }
}
