/*
 * A read-only view of a calendar row with only its id and name. Both setters are private, so this
 * code never assigns them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Scheduling
{
	/// <summary>
	/// Represents a BusinessMgmt.ConfigureCalendars
	/// (CQRS for Scheduling consumer)
	/// </summary>
	[Table("BusinessMgmt.ConfigureCalendars")]
	public sealed class CalendarModel
	{
		[Column("ConfigureCalendarsId")]
		[Key]
		public Guid Id { get; private set; }

		[Column("CalendarName")]
		public string? Name { get; private set; }
	}
}
