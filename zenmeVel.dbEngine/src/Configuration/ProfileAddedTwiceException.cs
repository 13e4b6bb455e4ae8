/*
 * Signals that a folder already holds a profile with that name.
 */
using System;

namespace zenmeVel.dbEngine.Configuration
{
  public class ProfileAddedTwiceException : Exception
  {
    public ProfileAddedTwiceException()
      : base() { }
  }
}
