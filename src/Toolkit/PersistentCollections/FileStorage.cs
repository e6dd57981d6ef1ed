using System;
using System.Collections;
using System.IO;

namespace Torrimex.Toolkit.PersistentCollections
{
  public delegate void PersistentItemHandler(IPersistentItem item);
  public delegate void PersistentErrorHandler(string path, Exception exc);

  /// <summary>
  /// A text file of items, one line an item. The constructor loads the file when it exists.
  /// </summary>
  public class FileStorage
  {
    private string _Path;
    private PersistentErrorHandler _ErrorHandler;

    /// <summary>
    /// Each line goes to builder.Create and each item made goes to itemHandler. A line that
    /// throws goes to errorHandler and loading goes on; with no errorHandler it is thrown.
    /// </summary>
    public FileStorage(string path, PersistentItemHandler itemHandler, IPersistentItemBuilder builder,
      PersistentErrorHandler errorHandler)
    {
      _Path = path;
      _ErrorHandler = errorHandler;
      if (!File.Exists(path)) return;
      foreach (string line in File.ReadAllLines(path))
      {
        try
        {
          IPersistentItem item = builder.Create(line);
          if (item != null)
            itemHandler(item);
        }
        catch (Exception exc)
        {
          if (_ErrorHandler == null) throw;
          _ErrorHandler(_Path, exc);
        }
      }
    }

    /// <summary>
    /// Rewrites the file, one ToPersistentString() line an item.
    /// </summary>
    public void Save(ICollection items)
    {
      try
      {
        using (StreamWriter sw = new StreamWriter(_Path, false))
          foreach (IPersistentItem item in items)
            sw.WriteLine(item.ToPersistentString());
      }
      catch (Exception exc)
      {
        if (_ErrorHandler == null) throw;
        _ErrorHandler(_Path, exc);
      }
    }
  }
}
