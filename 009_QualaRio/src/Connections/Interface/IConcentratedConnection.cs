/*
 * Contract for a connection with a counted number of connectors, giving its fastener, spread and
 * capacity under either value set.
 */
using System;

namespace QualaRio.Connections.Interface
{
    public interface IConcentratedConnection
    {
        int ID();
        string FastenerDescription();
        int GetConnectors();
        double DistanceFurthestFastener();
        double CalculateCapacity(bool us);
        bool IsPreferredConnection(string fastenerPreference);
        Guid FastenerID();
    }
}
