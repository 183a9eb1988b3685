/*
 * Contract for objects that give a log id and type and write their state to a Log.
 */
using System;

namespace LormeNix.Reporting.FrameImageRenderer
{
  internal interface ILoggable
  {
    String LogId { get; }

    String ObjectType { get; }

    void DumpState(Log output);
  }
}
