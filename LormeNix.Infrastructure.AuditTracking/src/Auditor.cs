using System;
using System.Globalization;
using System.Linq;
using LormeNix.Infrastructure.AuditTracking.Formatters.AssociateNameResolver;
using LormeNix.Infrastructure.AuditTracking.Formatters.FacilityIdResolver;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Infrastructure.AuditTracking
{
	/// <summary>
	/// Writes a history record for a changed property whose configuration is tracked: its old and new
	/// values (an associate's id as its name), the facility and the time.
	/// </summary>
	public class Auditor : IAuditor
	{
		public Auditor(IAuditTrackingConfigurationProvider provider)
		{
			Provider = provider;
		}

		public IAuditTrackingConfigurationProvider Provider { get; }

		public FacilityIdResolver FacilityIdResolver { get; } = new FacilityIdResolver();

		public AssociateNameResolver AssociateNameResolver { get; } = new AssociateNameResolver();

		/// <summary>Raised with each history record written.</summary>
		public event EventHandler<HistoryRecordEventArgs> HistoryRecordCreated;

		/// <summary>Raised when the records written are dropped again.</summary>
		public event EventHandler<RolledBackEventArgs> RolledBack;

		/// <summary>
		/// Audits the change the context holds. A property that no configuration tracks, or whose value
		/// did not change, writes nothing and succeeds.
		/// </summary>
		public AuditResult AuditPropertyChanged(IPropertyAuditContext context, bool indicateChanged = true, bool changeAuditStatus = true, bool servicePropertyChanged = false)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			var configuration = Provider?.GetConfigurations()
				.OfType<AuditTrackingPropertyConfiguration>()
				.FirstOrDefault(c => c.BusinessPropertyId == context.BusinessPropertyId);
			if (configuration == null || !configuration.IsTracked)
			{
				return new AuditResult(true);
			}

			var oldValue = Format(context.OriginalValue);
			var newValue = Format(context.CurrentValue);
			if (oldValue == newValue)
			{
				return new AuditResult(true);
			}

			var record = new HistoryRecord
			{
				AuditTrackingConfigurationId = configuration.Id,
				ChangedEntityDbId = context.Entity?.DatabaseId ?? 0,
				FacilityId = FacilityIdResolver.ResolveFacilityId(),
				Description = context.PropertyPath,
				EventTime = DateTime.Now,
				OldValue = oldValue,
				NewValue = newValue,
				UserName = ResolveUserName(),
			};
			HistoryRecordCreated?.Invoke(this, new HistoryRecordEventArgs(record));
			return new AuditResult(true, record);
		}

		/// <summary>Tells the listeners that the records written are dropped.</summary>
		public void RollBack()
		{
			RolledBack?.Invoke(this, new RolledBackEventArgs());
		}

		private string Format(object value)
		{
			if (value is Guid id)
			{
				return AssociateNameResolver.ResolveAssociateName(id) ?? id.ToString();
			}

			return Convert.ToString(value, CultureInfo.CurrentCulture);
		}

		/// <summary>The user a change is made by, where the caller acts for one (part 153).</summary>
		public Formatters.CurrentUserIdResolver CurrentUserIdResolver { get; } = new Formatters.CurrentUserIdResolver();

		/// <summary>The name of the user a change is made by, where the caller acts for one.</summary>
		public Formatters.CurrentUserNameResolver CurrentUserNameResolver { get; } = new Formatters.CurrentUserNameResolver();

		/// <summary>
		/// The name of the user the caller acts for, where its resolvers give one; else the account's.
		/// </summary>
		private string ResolveUserName()
		{
			if (CurrentUserIdResolver.ResolveCurrentUserIdDelegate != null)
			{
				string name = CurrentUserNameResolver.ResolveCurrentUserName(CurrentUserIdResolver.ResolveCurrentUserId());
				if (!string.IsNullOrEmpty(name))
				{
					return name;
				}
			}

			return Environment.UserName;
		}
	}

	public class HistoryRecordEventArgs : EventArgs
	{
		public HistoryRecordEventArgs(HistoryRecord historyRecord)
		{
			HistoryRecord = historyRecord;
		}

		public HistoryRecord HistoryRecord { get; }
	}
}
