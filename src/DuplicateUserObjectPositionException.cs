/*
 * Thrown when creating or importing a user object finds another at the same position; the message
 * carries that object's ID.
 */
using System;
using Torrimex.Toolkit.ExceptionManagement;

namespace Torrimex.Navsuite.UserObjects
{
  #region UserObject specific exceptions
  [Serializable]
  public class DuplicateUserObjectPositionException : ControlFlowException
  {
    public DuplicateUserObjectPositionException(string message)
      : base(message)
    {}
  }

  #endregion
}
