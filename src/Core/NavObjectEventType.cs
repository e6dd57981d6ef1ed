namespace Torrimex.Navsuite.Core
{
  /// <summary>
  /// What happened to a navigation object.
  /// </summary>
  public enum NavObjectEventType
  {
    Created,
    Deleted,
    Modified,
    Selected,
    Deselected
  }
}
