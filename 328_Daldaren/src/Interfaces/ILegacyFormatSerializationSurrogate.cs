using System;
using static Daldaren.Serialization.SerializeHelper;
using System.Runtime.Serialization;

namespace Daldaren.Interfaces
{
	/// <summary>
	/// Legacy format surrogate that will convert Daldaren 3.1 or later to
	/// Daldaren 3.1 and earlier objects, or deserialize them.
	/// </summary>
	public interface ILegacyFormatSerializationSurrogate : ISerializationSurrogate
	{
        /// <summary>
        /// Tell if the surrogate is applicable for the context in question.
        /// </summary>
        /// <param name="type">What type of surrogate this is</param>
        /// <param name="fileVersion">version of file we are working on</param>
        /// <param name="direction">Direction we are going in  </param>
		bool CheckSurrogateRequired(PersistType fileVersion, SurrogateType type,
			SurrogateDirection direction);

        /// <summary>
        /// This method is called once the entire deserialziation graph is
        /// complete.  It allows for some post-processing on the objects.
        /// </summary>
		void DeserializationGraphComplete();

        /// <summary>
        /// Tells which type the surrogate is trying to convert away
        /// from.
        /// </summary>
        Type TypeNeedingSurrogate
        {
            // The type this surrogate replaces during conversion; it is matched against the type
            // being serialized or deserialized.
            get;
        }

    }
}
