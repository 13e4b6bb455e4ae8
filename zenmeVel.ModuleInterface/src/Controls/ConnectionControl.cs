using System;

namespace zenmeVel.ModuleInterface.Controls
{
    /// <summary>
    /// basic class for connection controls
    /// </summary>
    public class ConnectionControl : FileConnectionControl
    {
        /// <summary>
        /// should be called to request a bookmark name
        /// </summary>
        public virtual void RequestBookmarkName()
        {
            // This throws unless the control overrides it, so only modules that support bookmarks
            // should expose the request to the user.
            throw new NotImplementedException();
        }

        /// <summary>
        /// event that will be raised when the name is entered
        /// </summary>
        public virtual event EventHandler<BookmarkNameChangedEventArgs> BookmarkNameChanged;

        /// <summary>
        /// event args from the BookmarkNameChanged
        /// </summary>
        public class BookmarkNameChangedEventArgs : EventArgs
        {
            /// <summary>
            /// entered name
            /// </summary>
            private string name = null;

            /// <summary>
            /// create a new BookmarkNameChangedEventArgs
            /// </summary>
            /// <param name="name">entered name</param>
            public BookmarkNameChangedEventArgs(string name)
            {
                // The name is stored as given; null and empty strings are not rejected, so
                // handlers have to check for them.
                this.name = name;
            }

            /// <summary>
            /// entered name
            /// </summary>
            public string Name
            {
                get
                {
                    return name;
                }
            }
        }
    }
}
