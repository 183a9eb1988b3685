namespace LormeNix.PlugIn.CDTCommon
{
    /// <summary>
    /// The OCM family members of a wall panel's boards (BoardObj.OCMFamilyMember) that the CDT
    /// writers tell apart by name: the steel tracks and headers (80 and 53 series), flat braces,
    /// the double header ledgers and cripples by opening width, the single header ledger and
    /// cripples. No file gives their codes: they are numbered in the writers' order from 1000 on,
    /// clear of the member kinds (Daldaren.Member.MemberType) that BoardObj.IsOfType compares the
    /// same field with, and of the raw codes the writers compare (-1 to 99). To check.
    /// </summary>
    public enum FamilyMember
    {
        Member80x3 = 1000,
        Flat,
        Member80x5,
        Member80x6,
        Member53x5,
        Member53x6,
        DblHdrLedgr600,
        DblHdrLedgr900,
        DblHdrLedgr1200,
        DblHdrLedgr1800,
        DblHdrLedgr2400,
        DblHdrLedgr3000,
        ShHdrLedgrLb,
        DblHdrCpl600,
        DblHdrCpl900,
        DblHdrCpl1200,
        DblHdrCpl1800,
        DblHdrCpl2400,
        DblHdrCpl3000,
        ShHdrCpl50,
        ShHdrCpl150,
        ShHdrCpl
    }
}
