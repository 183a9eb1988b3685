/*
 * Declares two ways to get a framing model: create one from a file name, or import one from a full
 * file name under a given model id. Each takes optional creation arguments that default to null.
 * Both are marked obsolete, so every call site is flagged at build time.
 */
using System;

namespace LormeNix.Integration.FramingModel
{
    public interface IModelManager
    {
        [Obsolete("This interface function is obsolete.  Please use GetModelInfo instead in the IModelApp interface.  This can be removed once changes are made so all programs compile and it is verified that no other programs will be broken by it's removal.")]
        IFramingModel Create(string fileName, FramingModelCreationArgs creationArgs = null);

        /// <summary>
        /// Unlike Create, Import also takes a Guid model id alongside the file name.
        /// </summary>
        [Obsolete("This interface function is obsolete.  Please use ImportModelInfo instead in the IModelApp interface.  This can be removed once changes are made so all programs compile and it is verified that no other programs will be broken by it's removal.")]
        IFramingModel Import(string fullFileName, Guid modelID, FramingModelCreationArgs creationArgs = null);
    }
}
