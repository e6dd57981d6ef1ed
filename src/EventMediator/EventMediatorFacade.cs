using System;

namespace Torrimex.Navsuite.EventMediator
{
  /// <summary>
  /// Hands the program's events on to whoever subscribed to Published.
  /// </summary>
  public static class EventMediatorFacade
  {
    public static event EventHandler Published;

    public static void Publish(EventArgs e)
    {
      EventHandler handler = Published;
      if (handler != null)
        handler(null, e);
    }
  }
}
