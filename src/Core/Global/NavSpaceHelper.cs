using System;

namespace Torrimex.Navsuite.Core.Global
{
  /// <summary>
  /// Helpers over the objects of the navigation space.
  /// </summary>
  public static class NavSpaceHelper
  {
    public static Guid[] GetGuids(INavObject[] objs)
    {
      Guid[] res = new Guid[objs.Length];
      for (int i = 0; i < objs.Length; ++i)
        res[i] = objs[i].Guid;
      return res;
    }
  }
}
