/*
 * Enum with two values, Single (0) and Double (1), numbered by declaration order.
 */
using System;
using Daldaren.Entity;

namespace MemberProblem.TrussDesignEngine.Properties.Repairs
{
  public enum PlaceHolder
  {
    Single,
    Double
  }
}
