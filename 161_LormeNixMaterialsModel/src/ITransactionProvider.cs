/*
 * A unit of work that the caller commits and then disposes.
 */
using System;

namespace LormeNix.Materials.Model
{
    public interface ITransactionProvider : IDisposable
    {
        // Database
        void Commit();
    }
}
