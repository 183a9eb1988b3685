/*
 * Data contract for note text tied to an owner by OwnerType and OwnerDbId, with a NoteType and a
 * ReplaceExistingNote flag for the receiver.
 */
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    [DataContract]
    public class NoteData
    {
       [DataMember]
       public NoteOwnerType OwnerType { get; set; }

       [DataMember]
       public long OwnerDbId { get; set; }

       [DataMember]
       public NoteType NoteType { get; set; }

       [DataMember]
       public string Note { get; set; }

       [DataMember]
       public bool ReplaceExistingNote { get; set; }
    }
}
