using System;

namespace Torrimex.Navsuite.Core
{
  /// <summary>
  /// An object of the navigation space.
  /// </summary>
  public interface INavObject
  {
    Guid Guid { get; }
    string Name { get; set; }
  }
}
