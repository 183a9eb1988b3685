/*
 * Contract for a connection laid along a member in rows at a spacing, possibly staggered, with
 * fastener size and switchable capacity.
 */
using System;

namespace QualaRio.Connections.Interface
{
    public interface IFullLengthConnection
    {
        int ID();
        string FastenerDescription();
        int Rows();
        double OCS();
        bool Staggered();
        double CalculateCapacity(bool us);
        bool IsPreferredConnection(string fastenerPreference);
        double PennyWeight();
        double FastenerDiameter();

        Guid FastenerID();
    }
}
