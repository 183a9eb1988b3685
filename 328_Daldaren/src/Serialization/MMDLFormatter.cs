using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using LormeNix.Persistence.Utilities;

namespace Daldaren.Serialization
{
    /// <summary>
    /// The formatter of jobs and deep clones: writes and reads an object graph with the binary
    /// formatter's graph format, in a persistence context that carries the write mode
    /// (AdditionalContext), with the caller's binder and surrogates, and reports its progress.
    /// </summary>
    public class MMDLFormatter : IFormatter
    {
        private readonly PersistenceProgressCallback _progressCallback;

        public MMDLFormatter(PersistenceProgressCallback progressCallback)
            : this(progressCallback, null)
        {
        }

        /// <summary>
        /// The additional data (an engine's write context, say) goes into the streaming context as
        /// it is given.
        /// </summary>
        public MMDLFormatter(PersistenceProgressCallback progressCallback, object additionalData)
        {
            _progressCallback = progressCallback;
            Context = new StreamingContext(StreamingContextStates.Persistence, additionalData);
        }

        public MMDLFormatter(PersistenceProgressCallback progressCallback, AdditionalContext additionalContext)
        {
            _progressCallback = progressCallback;
            Context = new StreamingContext(StreamingContextStates.Persistence, additionalContext);
        }

        public SerializationBinder Binder { get; set; }

        public StreamingContext Context { get; set; }

        public ISurrogateSelector SurrogateSelector { get; set; }

        private BinaryFormatter CreateFormatter()
        {
            BinaryFormatter formatter = new BinaryFormatter(SurrogateSelector, Context);
            if (Binder != null)
                formatter.Binder = Binder;
            return formatter;
        }

        public void Serialize(Stream serializationStream, object graph)
        {
            CreateFormatter().Serialize(serializationStream, graph);
            if (_progressCallback != null)
                _progressCallback(100, string.Empty);
        }

        public object Deserialize(Stream serializationStream)
        {
            object graph = CreateFormatter().Deserialize(serializationStream);
            if (_progressCallback != null)
                _progressCallback(100, string.Empty);
            return graph;
        }
    }
}
