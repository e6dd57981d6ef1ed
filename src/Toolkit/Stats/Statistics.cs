/*
 * Writes named measurements to the trace, category Stats, each stamped with local time to the
 * millisecond.
 */
using System.Diagnostics;

using Torrimex.Navsuite.Common.DateTimeProvider;

namespace Torrimex.Toolkit.Stats
{
  /// <summary>
  /// Writes time-stamped measurements to the trace.
  /// </summary>
  public class Statistics
  {
    private static readonly Statistics _Instance = new Statistics();

    public static Statistics Instance
    {
      get { return _Instance; }
    }

    /// <summary>
    /// value is formatted by its ToString; null prints as empty.
    /// </summary>
    public void Log(string what, object value)
    {
      Trace.WriteLine(NSDateTime.Instance.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + what + ": " + value, "Stats");
    }
  }
}
