/*
 * Gives a read-only view of one connector in a design result, with its required quantity and a
 * supporting-member flag; ICloneable.Clone returns object, so callers must cast the copy.
 */
#region Using Directives

using System;

#endregion

namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IConnectorDesignRecord : ICloneable
    {
        //Accessors
        Guid ConnectorId {get;}

        string ConnectorDescription {get;}

        int QuantityRequired {get;}

        bool IntoSupportingMember {get;}
    }
}
