/*
 * Sends messages and exception text to the suite logger as errors, whatever their severity; the
 * Increment calls are accepted and ignored, and Format is plain TimeSpan.ToString.
 */
using Logging = LormeNix.Foundation.Core.Logging;
using System;
using ILogger = BelvoDex.Gateways.Designer.Client.Interfaces.ILogger;

namespace LormeNix.Integration.Nimbus.Utilities
{
  public class Logger : ILogger
  {
    public string Format(TimeSpan time)
    {
      return time.ToString();
    }

    public void Increment(string key, TimeSpan elapsed)
    {
    }

    public void Increment(string key, int value)
    {
    }

    public void Log(string message)
    {
      Logging::SuiteLogger.Instance.WriteError(message);
    }

    public void Log(Exception e)
    {
      Logging::SuiteLogger.Instance.WriteError(e.ToString());
    }
  }
}
