using Daldaren.ServiceInterfaces.Truss;

// A connection as automatic truss typing reads it: parts 204 and 209 take a job's connections for
// truss typing connections (their supporter and supported), and part 088's outlooker and gable
// framing type their members from the connections the connection manager gives. Joined here: a
// connection object is a truss typing connection, its supporter and supported the typing's.
namespace Daldaren.ServiceInterfaces
{
    public partial class ConnectionObject : ITrussTypingConnection
    {
        /// <summary>The structural that carries the connection (its supporter).</summary>
        public IStructural SupporterEntity
        {
            get { return Supporter; }
        }
    }
}
