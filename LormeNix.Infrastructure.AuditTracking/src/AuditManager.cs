using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Infrastructure.AuditTracking
{
	/// <summary>
	/// The audit tracking of one screen: the entity it audits, the history records its auditor wrote
	/// since they were last cleared, and the property context being edited.
	/// </summary>
	public interface IAuditManager : IDisposable
	{
		Auditor Auditor { get; }

		object BusinessEntity { get; set; }

		IList<HistoryRecord> HistoryRecords { get; }

		IPropertyAuditContext CurrentPropertyContext { get; set; }

		void ClearHistoryRecords();

		IEnumerable<AuditTrackingConfiguration> GetConfigurations();
	}

	/// <inheritdoc />
	public class AuditManager : IAuditManager, LormeNix.Infrastructure.UI.Interfaces.IHistoryRecordsContainer
	{
		// The screens (part 182) hand their audit manager on as the container of the records written.
		IEnumerable<HistoryRecord> LormeNix.Infrastructure.UI.Interfaces.IHistoryRecordsContainer.HistoryRecords => _historyRecords;

		private readonly ObservableCollection<HistoryRecord> _historyRecords = new ObservableCollection<HistoryRecord>();

		public AuditManager(IAuditTrackingConfigurationProvider provider)
		{
			Auditor = new Auditor(provider);
			Auditor.HistoryRecordCreated += OnHistoryRecordCreated;
			Auditor.RolledBack += OnRolledBack;
		}

		public Auditor Auditor { get; }

		public object BusinessEntity { get; set; }

		public IList<HistoryRecord> HistoryRecords => _historyRecords;

		public IPropertyAuditContext CurrentPropertyContext { get; set; }

		public void ClearHistoryRecords()
		{
			_historyRecords.Clear();
		}

		/// <summary>The stored configurations; none where no provider was given.</summary>
		public IEnumerable<AuditTrackingConfiguration> GetConfigurations()
		{
			return Auditor.Provider?.GetConfigurations() ?? new AuditTrackingConfiguration[0];
		}

		public void Dispose()
		{
			Auditor.HistoryRecordCreated -= OnHistoryRecordCreated;
			Auditor.RolledBack -= OnRolledBack;
			Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = null;
			Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = null;
			_historyRecords.Clear();
			BusinessEntity = null;
			CurrentPropertyContext = null;
		}

		private void OnHistoryRecordCreated(object sender, HistoryRecordEventArgs e)
		{
			_historyRecords.Add(e.HistoryRecord);
		}

		private void OnRolledBack(object sender, EventArgs e)
		{
			_historyRecords.Clear();
		}

		/// <summary>
		/// The screen's current audit context, whose target is the business entity being audited (the
		/// target the simple projects shell, part 156, hands on to the property contexts it builds).
		/// </summary>
		public AuditManagerContext CurrentContext => new AuditManagerContext(BusinessEntity);
	}
}
