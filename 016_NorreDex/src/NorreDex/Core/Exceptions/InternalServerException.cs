/*
 * Same shape as the bad-request exception: a message plus named error details. Errors is set to an
 * empty list in both constructors and is never null. AddErrorDetail appends and returns this, so
 * calls can be chained.
 */
using System;
using System.Collections.Generic;

namespace NorreDex.Core.Exceptions
{
    public class InternalServerException : SystemException
    {
        public List<Models.Error.ErrorDetail> Errors { get; }

        public InternalServerException(string message, Exception cause)
            : base(message, cause)
        {
            Errors = new List<Models.Error.ErrorDetail>();
        }

        public InternalServerException(string message) : base(message)
        {
            Errors = new List<Models.Error.ErrorDetail>();
        }

        public InternalServerException AddErrorDetail(string name, string reason)
        {
            Errors.Add(new Models.Error.ErrorDetail(name, reason));
            return this;
        }
    }
}
