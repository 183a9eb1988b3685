/*
 * Supplies do-nothing defaults for a data transfer target: Initialize and OnBeforeProcessing are
 * empty, and HasNext reports false unless a subclass overrides it.
 */
using LormeNix.Foundation.Utilities;

namespace LormeNix.Common.DataTransferLib
{
	public abstract class BaseDataTransferTarget : IDataTransferTarget
	{
		public virtual void Initialize( DataTransferOptions options, CommandLineParser parser )
		{
		}

		public virtual void OnBeforeProcessing( DataTransferOptions options, ReplicaData data )
		{
		}

		public virtual bool HasNext( DataTransferOptions options )
		{
			return false;
		}
	}
}
