using System;
using System.IO;

namespace Torrimex.Navsuite.Common
{
  /// <summary>
  /// Settings that the host sets before it starts the navigation space.
  /// </summary>
  public static class AppSettingsHelper
  {
    private static bool _LibraryChecksum = true;
    private static string _DataDirectory = Path.Combine(AppContext.BaseDirectory, "Data");

    /// <summary>
    /// When on, stored lines whose checksum is wrong are skipped.
    /// </summary>
    public static bool LibraryChecksum
    {
      get { return _LibraryChecksum; }
      set { _LibraryChecksum = value; }
    }

    /// <summary>
    /// The folder that holds the program's data; by default Data beside the program.
    /// </summary>
    public static string DataDirectory
    {
      get { return _DataDirectory; }
      set { _DataDirectory = value; }
    }
  }
}
