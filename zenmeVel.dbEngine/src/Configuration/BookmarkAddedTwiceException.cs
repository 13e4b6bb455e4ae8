/*
 * Signals that a folder already holds a bookmark with that name.
 */
using System;

namespace zenmeVel.dbEngine.Configuration
{
  public class BookmarkAddedTwiceException : Exception
  {
    public BookmarkAddedTwiceException()
      : base() { }
  }
}
