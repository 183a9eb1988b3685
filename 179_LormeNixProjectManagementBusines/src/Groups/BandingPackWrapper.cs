using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
  /// <summary>
  /// This adds nothing to GroupWrapper. The parameterless constructor leaves the group, facility
  /// and audit description to the base defaults.
  /// </summary>
  public class BandingPackWrapper : GroupWrapper
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="BandingPackWrapper"/> class.
    /// </summary>
    /// <param name="group">The group.</param>
    /// <param name="facilityId">The facility id.</param>
    /// <param name="auditDescription">The audit description.</param>
    public BandingPackWrapper(Group group, Guid facilityId, String auditDescription)
      : base(group, facilityId, auditDescription)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="BandingPackWrapper"/> class.
    /// </summary>
    public BandingPackWrapper()
    { }
  }
}
