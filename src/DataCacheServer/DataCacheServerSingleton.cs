using Torrimex.Navsuite.CommandQueue;

namespace Torrimex.Navsuite.DataCacheServer
{
  /// <summary>
  /// Runs the commands on the program's data one at a time, whichever thread sends them.
  /// </summary>
  public class DataCacheServerSingleton
  {
    private static readonly DataCacheServerSingleton _Instance = new DataCacheServerSingleton();
    private readonly object _Lock = new object();

    public static DataCacheServerSingleton Instance
    {
      get { return _Instance; }
    }

    /// <summary>
    /// Runs the command and returns its result.
    /// </summary>
    public object ExecuteCommand(ICommand cmd)
    {
      lock (_Lock)
        return cmd.Execute();
    }
  }
}
