using System;



namespace LormeNix.Common.DataTransferLib
{

    /// <summary>
    /// Provides information regarding errors reported by providers during tasks.
    /// </summary>
    
    public class ProviderError
    {
        /// <summary>
        /// Names the provider that reported the error and carries its message.
        /// </summary>
        public string ProviderName { get; set; }

        public Guid ProviderId { get; set; }

        public string ErrorMessage { get; set; }
    }
}
