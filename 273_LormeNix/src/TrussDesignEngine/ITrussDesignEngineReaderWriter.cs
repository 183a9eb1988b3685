/*
 * Declares reading and writing of truss lists to streams, with an optional formatter, and to
 * versioned JSON text. It also declares a write context mode and a truss list that carries extra
 * objects.
 */
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.TrussBase;

namespace LormeNix.TrussDesignEngine
{
	public interface ITrussDesignEngineReaderWriter
	{
		/// <summary>
		/// The formatter parameter defaults to null, so callers may leave it out.
		/// </summary>
		ITrussList Read(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter = null);
		void Write(ITrussList trussList, System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter = null);

		IAdditionalWriteContext GetIAdditionalWriteContext { get; }

		void CleanUpTrussNonSerializedFields(ITruss trussRequiringCleanup, ITruss clonedTruss = null);

		/// <summary>
		/// The trusses of the engine's continuous (JSON) form, written in the given version.
		/// </summary>
		ITrussList ReadCompatibleData(string jsonData, string dataVersion);

		/// <summary>
		/// Counterpart of ReadCompatibleData, where targetVersion names the version the returned
		/// text is written in.
		/// </summary>
		string WriteCompatibleData(ITrussList trussData, string targetVersion);
	}

	public interface IAdditionalWriteContext
	{
		WriteContextMode ContextMode { get; set; }
	}

	public interface ITrussDesignEngineReaderWriterTrussList : ITrussList
	{
		void AddExtraData(object extraData);
		IEnumerable<object> GetExtraData();
	}
}
