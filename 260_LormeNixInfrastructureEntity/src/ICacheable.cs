/*
 * Requires implementers to expose a read-only Guid id.
 */
using System;

namespace LormeNix.Infrastructure.Entity
{
  public interface ICacheable
  {
    Guid Id { get; }
  }
}
