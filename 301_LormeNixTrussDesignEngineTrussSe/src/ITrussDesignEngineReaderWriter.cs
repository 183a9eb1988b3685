using System.IO;
using System.Runtime.Serialization;
using LormeNix.TrussBase;

namespace LormeNix.TrussDesignEngine.TrussSerialization
{
    public interface ITrussDesignEngineReaderWriter
    {
        IAdditionalWriteContext GetIAdditionalWriteContext { get; }

        ITrussList Read(Stream stream, IFormatter formatter = null);

        /// <summary>
        /// If there is no more data to deserialize, this method returns false, and deserializedTruss is null.
        /// </summary>
        /// <param name="formatter"></param>
        /// <param name="stream"></param>
        /// <param name="deserializedTruss"></param>
        /// <returns></returns>
        bool TryToDeserializeFromStream(IFormatter formatter, Stream stream, out Truss.Truss deserializedTruss);

        void Write(ITrussList trussList, Stream stream, IFormatter formatter = null);
    }
}
