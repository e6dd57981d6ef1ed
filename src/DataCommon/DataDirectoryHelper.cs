using System.IO;

using Torrimex.Navsuite.Common;

namespace Torrimex.Navsuite.DataCommon
{
  public static class DataDirectoryHelper
  {
    /// <summary>
    /// The folder of the data type under AppSettingsHelper.DataDirectory, created when missing.
    /// </summary>
    public static string CurrentSchemaCurrentPath(DataType type)
    {
      string path = Path.Combine(AppSettingsHelper.DataDirectory, type.ToString());
      Directory.CreateDirectory(path);
      return path;
    }
  }
}
