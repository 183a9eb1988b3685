/*
 * Declares a data-transfer target contract: set it up from options and a command-line parser, give
 * it ReplicaData before processing, and query HasNext.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.BC;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Common.DataTransferLib
{
	public interface IDataTransferTarget
	{
		void Initialize(DataTransferOptions options, CommandLineParser parser);

		void OnBeforeProcessing(DataTransferOptions options, ReplicaData data);

		bool HasNext(DataTransferOptions options);
	}
}
