using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// The system-wide container. All of its behavior comes from CommonContainer, and the copy
	/// constructor delegates copying to the base class.
	/// </summary>
	[PersistentlySerializable]
	public sealed class SysContainer : CommonContainer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SysContainer"/> class.
		/// </summary>
		public SysContainer()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SysContainer"/> class, copying all contents from the given instance.
		/// </summary>
		/// <param name="copy">The copy.</param>
		public SysContainer(SysContainer copy) : base(copy)
		{
		}
	}
}
