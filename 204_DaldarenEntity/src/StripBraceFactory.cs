/*
 * Builds strip bracing objects from a reference segment, two end lines and properties, returning
 * them as interfaces rather than concrete classes.
 */
using Daldaren.Framework;
using Daldaren.Shared;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Entity;

namespace Daldaren.Entity
{
  public class StripBraceFactory
  {
    public static IStripBracingComponent NewComponent( LineSeg refSeg, LineEq end0, LineEq end1, StripBracingProperties props, StudTieInputProperties studTieInputProps )
    {
      return new StripBracingComponent( refSeg, end0, end1, props, studTieInputProps );
    }

    /// <summary>
    /// Unlike NewComponent, this takes no stud tie input properties; its arguments go straight to
    /// the member constructor.
    /// </summary>
    public static IStripBraceMember NewMember( LineSeg refSeg, LineEq end0, LineEq end1, StripBracingProperties props )
    {
      return new StripBraceMember( refSeg, end0, end1, props );
    }
  }
}
