using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Fusion.Model
{
    /// <summary>
    /// The signed-in user's home organization: the facility of the employee who signs in (the
    /// management integration's log-on sets it), for the rest of the session.
    /// </summary>
    public sealed partial class ApplicationModel
    {
        public Facility HomeOrganization { get; private set; }

        public void SetHomeOrganization(Facility facility)
        {
            HomeOrganization = facility;
        }
    }
}
