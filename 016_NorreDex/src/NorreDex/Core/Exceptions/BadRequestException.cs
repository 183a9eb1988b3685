/*
 * An exception that carries a message and a list of named error details. Both constructors start
 * the list empty, so Errors is never null. AddErrorDetail returns the same instance, so detail
 * calls can be chained after construction.
 */
using System;
using System.Collections.Generic;

namespace NorreDex.Core.Exceptions
{
    public class BadRequestException : SystemException
    {
        public List<Models.Error.ErrorDetail> Errors { get; }

        public BadRequestException(string message, Exception cause)
            : base(message, cause)
        {
            Errors = new List<Models.Error.ErrorDetail>();
        }

        public BadRequestException(string message)
            : base(message)
        {
            Errors = new List<Models.Error.ErrorDetail>();
        }

        public BadRequestException AddErrorDetail(string name, string reason)
        {
            Errors.Add(new Models.Error.ErrorDetail(name, reason));
            return this;
        }
    }
}
