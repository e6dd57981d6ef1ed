/*
 * Command that writes a whole user-object collection to its file storage; UserObjectManager.Flush
 * hands it to the data cache server to execute.
 */
using System.Collections;

using Torrimex.Toolkit.PersistentCollections;
using Torrimex.Navsuite.CommandQueue;

namespace Torrimex.Navsuite.UserObjects
{
  public class SaveUserObjectsCmd : ICommand
  {
    private FileStorage _FileStorage;
    private ICollection _Values;

    public SaveUserObjectsCmd(FileStorage fs, ICollection values)
    {
      _FileStorage = fs;
      _Values = values;
    }

    #region ICommand Members

    public object Execute()
    {
      // Holding the collection's SyncRoot keeps the save from interleaving with other code that
      // locks the same root.
      lock (_Values.SyncRoot)
        _FileStorage.Save(_Values);
      return null;
    }

    #endregion
  }

}
