/*
 * Options for building a framing model; by default it is not production, has no structure ID, and
 * creates all sections.
 */
using System;

namespace LormeNix.Integration.FramingModel
{
  [Serializable]
  public sealed class FramingModelCreationArgs
  {
    public bool IsProduction = false;
    public Guid? StructureID = null;
    public FramingModelSections SectionsToCreate = FramingModelSections.All;
  }
}
