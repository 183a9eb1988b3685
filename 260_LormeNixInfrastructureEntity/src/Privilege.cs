using System;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// Bits are not contiguous: CRUD is 0x1111, and All is 0x111B.
	/// </summary>
	[Flags]
	[SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "By Design")]
	public enum Privilege : int
	{		
		None = 0,

		// The first block of bits are grouped for use as CRUD (the C and U bits are broken out to
		// allow greater flexibility in accounting for certain operations that only use one of those bits)

		Create	= 0x01,
		/// <summary>
		/// Read uses 0x10, not 0x02; 0x02 is Execute.
		/// </summary>
		Read	= 0x10,
		Update	= 0x100,
		Delete	= 0x1000,

		// The next block of bits are special uses outside of C, R, U or D.

		Active	= 0x08,
		/// <summary>
		/// Contains none of the Active or Execute bits.
		/// </summary>
		CRUD	= Create | Read | Update | Delete,
		RU		= Read | Update,

		// The next block of bits are special uses outside of any of the above.

		Execute	= 0x02,
		/// <summary>
		/// Test single bits with HasFlag or a mask, not equality.
		/// </summary>
		All		= CRUD | Active | Execute,

		// Converting a record and saving the result (the materials screens' push to facilities, part 067).
		ConvertAndSave = 0x10000,

		// The admin screens' (part 135) grant to delete and to execute.
		RemoveDeleteExecutePrivilege = Delete | Execute,

		// Grants with no counterpart above (part 135's document actions); appended.
		CanPrint = 0x20000,
		CanSend = 0x40000,
		CanSuspend = 0x80000,

		// The projects shell's (part 182) grant to alter and to delete.
		AlterDelete = Update | Delete,

		// A status secured against the current user's writing (the tract release screens, part 182):
		// a denial, so no grant above stands for it; appended.
		WriteDenied = 0x100000,

		// Writing of every kind (creating, changing and deleting), all of which the projects
		// screens (part 182) ask of a user before a transaction's fields may be edited; appended.
		UnrestrictedWriteAccess = Create | Update | Delete,

		// The grant of a module container that lets its shell be offered (the scheduling module,
		// part 183): the bit between Execute and Active that no grant above uses; appended.
		Assign = 0x04,

		// The user administers the permission (the main program's settings screens, part 020, let
		// an administrator edit what a user with Update alone may only read): a bit no grant above
		// uses; appended.
		Administrator = 0x200000
	}
}
