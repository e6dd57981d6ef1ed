namespace Torrimex.Navsuite.CommandQueue
{
  /// <summary>
  /// A unit of work that the data cache server runs.
  /// </summary>
  public interface ICommand
  {
    object Execute();
  }
}
