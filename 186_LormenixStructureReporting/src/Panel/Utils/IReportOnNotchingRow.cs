/*
 * Defines a notching row contract on top of IDataRow: flags for notch data, notch geometry as
 * floats, the notch side, a unique notch number and the notched member's identifier.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;


namespace LormeNix.Structure.Reporting.Panel.Utils
{
          public interface IReportOnNotchingRow : IDataRow
          {
                    /// <summary>
                    /// ContainsNotchInfo and MemberContainsNotch are separate settable flags, and
                    /// nothing here links them to each other or to the geometry values.
                    /// </summary>
                    bool ContainsNotchInfo { set; get; }
                    float BottomOfNotch { set; get; }
                    float NotchWidth { set; get; }
                    float NotchDepth { set; get; }
                    float NotchAngle { set; get; }
                    string NotchSide { set; get; }
                    bool MemberContainsNotch { set; get; }
                    int UniqueNotchNumber { set; get; }
                    string NotchedMemberID { set; get; }
          }
}
