/*
 * Declares the mask-and-entity visibility test that the export methods receive.
 */
using Daldaren.Shared;
using System;

namespace LormeNix.Plugin.IFCExporter.Interfaces
{
    public interface IIFCVisibilityChecker
    {
        bool IsVisible(Mask visibilityMask, Guid entityID, bool isVisibleFullMask = false);
    }
}
