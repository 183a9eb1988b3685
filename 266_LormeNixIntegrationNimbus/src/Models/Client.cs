/*
 * A client's name and id; ToString returns Name so lists display it.
 */
using BelvoDex.Gateways.Designer.Client;

namespace LormeNix.Integration.Nimbus.Models
{
    public class Client
    {
        public string Name { get; set; }
        public long Id { get; internal set; }

        public override string ToString() => Name;
    }
}
