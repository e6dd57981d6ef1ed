using System;
using System.Collections;

namespace Torrimex.Toolkit.PersistentCollections
{
  /// <summary>
  /// An item that a FileStorage keeps as one line.
  /// </summary>
  public interface IPersistentItem
  {
    Guid PID { get; }
    string ToPersistentString();
    IEnumerable GetSubitems();
  }
}
