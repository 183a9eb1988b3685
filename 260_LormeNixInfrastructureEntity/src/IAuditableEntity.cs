/*
 * Requires implementers to expose a readable and writable nullable 64-bit database id.
 */
using System;

namespace LormeNix.Infrastructure.Entity
{
  public interface IAuditableEntity
  {
    Int64? DatabaseId { get; set; }
  }
}
