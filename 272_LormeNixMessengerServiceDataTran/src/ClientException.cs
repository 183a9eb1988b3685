/*
 * Exception for client-side failures, built from a message, a cause or both; the cause-only form
 * supplies a fixed default message.
 */
using System;

namespace LormeNix.MessengerService.DataTransferObjects
{
    public class ClientException : ApplicationException
    {
        public ClientException(string message) : base(message)
        {
        }

        public ClientException(Exception cause) : this("Client exception", cause)
        {
        }

        public ClientException(string message, Exception cause) : base(message, cause)
        {
        }
    }
}
