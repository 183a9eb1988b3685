/*
 * Carries a database error as a resource key plus string parameters for a localized message. The
 * two-argument constructor takes both from the inner exception's message split on '|'. The
 * one-argument constructor uses the message as the key, and the parameterless one leaves both
 * null.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Foundation.Core.Exceptions
{
    public class ApplicationDatabaseException : Exception, ILocalizableException
    {
        private readonly string _messageResourceKey;
        private readonly List<string> _messageParameters; 

        public string MessageResourceKey => _messageResourceKey;
        public IEnumerable<string> MessageParameters => _messageParameters;

        public ApplicationDatabaseException() {}

        public ApplicationDatabaseException(string message) : base(message)
        {
            _messageResourceKey = message;
        }

        public ApplicationDatabaseException(string message, Exception innerException) :base(message, innerException)
        {
            // Needs a non-null innerException. For "Err|a|b" the key is "Err" and the parameters
            // are ["a","b"]; without a '|' the parameters stay null.
            string[] strings = innerException.Message.Split(new []{ '|'});

            if (strings.Length > 0)
            {
                _messageResourceKey = strings[0];

                if (strings.Length > 1)
                {
                    _messageParameters = new List<string>();
                    for (int i = 1; i < strings.Length; i++)
                    {
                        _messageParameters.Add(strings[i]);
                    }
                }

            }

            

        }
    }
}
