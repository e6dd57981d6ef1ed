using System;
using System.Diagnostics;

namespace Torrimex.Toolkit.ExceptionManagement
{
  /// <summary>
  /// Reports exceptions that are handled and not passed on.
  /// </summary>
  public static class ExceptionManager
  {
    public static void Publish(Exception exc)
    {
      Trace.TraceError(exc.ToString());
    }
  }
}
