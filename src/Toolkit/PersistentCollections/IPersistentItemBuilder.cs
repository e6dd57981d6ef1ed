namespace Torrimex.Toolkit.PersistentCollections
{
  /// <summary>
  /// Makes items out of the lines that a FileStorage reads.
  /// </summary>
  public interface IPersistentItemBuilder
  {
    /// <summary>
    /// The item of the line, or null when the line holds none.
    /// </summary>
    IPersistentItem Create(string line);
    void Add(string nextLine);
    int SubitemCount { get; }
  }
}
