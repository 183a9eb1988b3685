/*
 * Lists the IDs of supporting girders, together with a kind value and an optional flag saying
 * whether those girders should be invalidated.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss

{

    public sealed class SupportingGirderInfo
    {
        
              public SupportingGirderInfo() { }

        /// <summary>
        /// Stores the sequence as given, without enumerating or copying it. A deferred query passed
        /// in therefore runs again each time SupportingGirderIds is enumerated.
        /// </summary>
        public SupportingGirderInfo(IEnumerable<System.Guid> supportingGirderIds, SupportingGirderInfoType supportingGirderInfoType, bool? shouldInvalidateSupportingGirders) {
            SupportingGirderIds = supportingGirderIds;
            SupportingGirderInfoType = supportingGirderInfoType;
            ShouldInvalidateSupportingGirders = shouldInvalidateSupportingGirders;
        }

        public System.Collections.Generic.IEnumerable<System.Guid> SupportingGirderIds { get; set; }
        public SupportingGirderInfoType SupportingGirderInfoType { get; set; }
        public bool? ShouldInvalidateSupportingGirders { get; set; }
    }
}
