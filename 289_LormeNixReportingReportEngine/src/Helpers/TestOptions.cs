/*
 * Holds test-mode overrides that are loaded once from the connector on the first read of Current
 * and cached in a static field after that. Each Has flag is true only while test mode is on, but
 * the value getters ignore test mode: NowOverride and ExecutionTimeOverride fall back to
 * DateTime.Now only when no value was loaded, so callers should check the matching flag first.
 */
using System;
using LormeNix.Reporting.ReportEngine.DataConnector;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
   public class TestOptions
   {
      static TestOptions _currentOptions;

      bool _inTestMode;
      bool _hasFieldOverrides;
      DateTime? _nowOverride;
      DateTime? _executionTime;
      string _seatIdOverride;

      TestOptions()
      {
         // All five values come from one connector call and are never reloaded, so later changes
         // in storage are not seen.
         Connector.Current.LoadTestOptions(out _inTestMode, out _nowOverride, out _executionTime, out _seatIdOverride, out _hasFieldOverrides);
      }

      public static TestOptions Current
      {
         get
         {
            if (_currentOptions == null)
            {
               _currentOptions = new TestOptions();
            }
            return _currentOptions;
         }
      }

      #region properties

      public bool InTestMode
      {
         get { return _inTestMode; }
      }

      public bool HasFieldOverrides
      {
          get { return _inTestMode && _hasFieldOverrides; }
      }

      public bool HasNowOverride
      {
         get { return _inTestMode && _nowOverride.HasValue; }
      }

      public DateTime NowOverride
      {
         get { return _nowOverride ?? DateTime.Now; }
      }

      public bool HasExecutionTimeOverride
      {
         get { return _inTestMode && _executionTime.HasValue; }
      }

      public DateTime ExecutionTimeOverride
      {
         get { return _executionTime ?? DateTime.Now; }
      }

      public bool HasSeatId
      {
         // Empty or whitespace-only seat ids count as absent.
         get { return _inTestMode && string.IsNullOrWhiteSpace(_seatIdOverride) == false; }
      }

      public string SeatIdOverride
      {
         get { return _seatIdOverride; }
      }

      #endregion
   }
}
