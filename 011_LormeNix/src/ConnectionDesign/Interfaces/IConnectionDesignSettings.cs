/*
 * Holds two read-only connection option sets, one for butt and one for cross connections.
 */
namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IConnectionDesignSettings
    {
         IConnectionOptions IButtConnectionOptions{get;}
         IConnectionOptions ICrossConnectionOptions{get;}
    }
}
