using System;

namespace Torrimex.Navsuite.Common.DateTimeProvider
{
  /// <summary>
  /// The clock that every time stamp of the program takes: the system clock.
  /// </summary>
  public class NSDateTime
  {
    private static readonly NSDateTime _Instance = new NSDateTime();

    public static NSDateTime Instance
    {
      get { return _Instance; }
    }

    public DateTime UtcNow
    {
      get { return DateTime.UtcNow; }
    }

    public DateTime Now
    {
      get { return DateTime.Now; }
    }
  }
}
