namespace LormeNix.Infrastructure.AuditTracking
{
	/// <summary>
	/// The audit context of an <see cref="AuditManager"/>: the business entity its records are
	/// about.
	/// </summary>
	public sealed class AuditManagerContext
	{
		public AuditManagerContext(object target)
		{
			Target = target;
		}

		/// <summary>The business entity being audited; null where none is set.</summary>
		public object Target { get; }
	}
}
