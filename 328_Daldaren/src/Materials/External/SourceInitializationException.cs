/*
 * Defines an exception type whose three constructors pass their arguments unchanged to Exception,
 * adding no data of its own.
 */
namespace Daldaren.Materials.External {
    using System;

    public class SourceInitializationException : Exception {
        public SourceInitializationException()
            : base() {
        }

        public SourceInitializationException(string message)
            : base(message) {
        }

        public SourceInitializationException(string message, Exception innerException)
            : base(message, innerException) {
        }
    }
}
