using System.Collections;
using System.Collections.Generic;
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    public partial interface IJob
    {
        /// <summary>The settings of the template the job was made from.</summary>
        LormeNix.Settings.ISettingsContainer<LormeNix.Settings.ICommonJobSettings> TemplateInstance { get; }

        /// <summary>The entity parent that holds the job's levels.</summary>
        ILevelContainer LevelContainer { get; }

        /// <summary>The job's protection; empty when the job is not protected.</summary>
        string ProtectionStatus { get; }

        /// <summary>When the job expires, as a UTC file time.</summary>
        long ExpireDate { get; }

        /// <summary>The saved views of the job.</summary>
        IList<ViewBookmark> Bookmarks { get; }

        /// <summary>
        /// Adds the drawings of the job's entities to the buffer: each entity's 3D drawing
        /// (EntityInfo3D) first, then the 2D ones (EntityInfo2D).
        /// </summary>
        void GetDrawablePrimitiveData(ArrayList buffer);
    }

    /// <summary>
    /// The entity parent that holds a job's levels.
    /// </summary>
    public interface ILevelContainer
    {
        EntityCollection InternalEntities { get; }
    }
}
