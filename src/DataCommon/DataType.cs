namespace Torrimex.Navsuite.DataCommon
{
  /// <summary>
  /// The kinds of data the program keeps, one folder a kind.
  /// </summary>
  public enum DataType
  {
    UserData
  }
}
