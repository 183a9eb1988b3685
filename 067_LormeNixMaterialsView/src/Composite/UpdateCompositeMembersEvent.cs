/*
 * Defines a Prism pub-sub event whose argument object carries no data.
 */
using Prism.Events;

namespace LormeNix.Materials.View.Composite
{
    public class UpdateCompositeMembersEvent : PubSubEvent<UpdateCompositeMembersEventArgs> { }
    public class UpdateCompositeMembersEventArgs : System.EventArgs
    {
        public UpdateCompositeMembersEventArgs() { }
    }
}
