using System;
using System.Data.SqlTypes;
using LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The project's timestamp renewed (the projects controller, part 182, after a change saved
    /// under the project), as the transaction manager renews a transaction's.
    /// </summary>
    public partial class ProjectManagerBC
    {
        public SqlBinary UpdateProjectTimeStamp(Guid projectId)
        {
            return ((ProjectDAC)DAC).UpdateProjectTimestamp(projectId);
        }
    }

    public partial interface IProjectManagerBC
    {
        SqlBinary UpdateProjectTimeStamp(Guid projectId);
    }
}
