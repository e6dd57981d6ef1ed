using System;

namespace Torrimex.Toolkit.ExceptionManagement
{
  /// <summary>
  /// Base of the exceptions that stop an action on purpose and tell the caller why, as opposed
  /// to faults.
  /// </summary>
  [Serializable]
  public class ControlFlowException : Exception
  {
    public ControlFlowException(string message)
      : base(message)
    {}
  }
}
