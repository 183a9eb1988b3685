using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Reporting.BusinessEntities.Settings;
using static LormeNix.Reporting.DataAccess.Procedure;

namespace LormeNix.Reporting.DataAccess.Settings
{
    public class ReportingSettingsDAC : ReportingEntityDAC<ReportingSettings>
    {
        public ReportingSettings GetByTargetAndOwnerIds(Guid targetId, Guid ownerId)
        {
            return QueryEntities("[dbo].[Get_ReportingSettingsByTargetAndOwner]", Id("@TargetId", targetId), Id("@OwnerId", ownerId)).FirstOrDefault();
        }

        /// <summary>Which settings record each of the owners keeps for the target.</summary>
        public IEnumerable<OwnedSetting> GetByTargetAndMultipleOwnerIds(Guid targetId, IEnumerable<Guid> ownerIds)
        {
            return QueryRows(DataContext, "[dbo].[Get_ReportingSettingsOwnersByTarget]", new[] { Id("@TargetId", targetId), Ids("@OwnerIds", ownerIds) },
                record => new OwnedSetting(record.GetGuid(0), (ReportingSettingsOwnerType)Convert.ToInt32(record[1]), record.GetGuid(2)));
        }

        public bool TryGetSettingTimeStamp(Guid id, out SqlBinary timeStamp)
        {
            byte[] value = QueryValue<byte[]>(DataContext, "[dbo].[Get_ReportingSettingsTimeStamp]", Id("@Id", id));
            timeStamp = value == null ? SqlBinary.Null : new SqlBinary(value);
            return value != null;
        }

        /// <summary>Another record (not the one with the id) keeps settings of the owner for the target.</summary>
        public bool DoReportingSettingsExist(Guid targetId, Guid ownerId, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_ReportingSettingsExist]", Id("@TargetId", targetId), Id("@OwnerId", ownerId), Id("@Id", id));
        }
    }
}
