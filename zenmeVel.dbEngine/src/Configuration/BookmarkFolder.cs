/*
 * Wraps one directory of bookmark files. It creates the directory if needed, adds, lists and
 * deletes bookmarks by the name stored inside each file, and raises FolderInvalid when entries in
 * the directory are created, deleted or renamed. Every lookup lists the files with the bookmark
 * extension and parses each one through BookmarkManager.Load, so a name match costs a parse per
 * file, and files that fail to load are skipped. New names are written through
 * BookmarkManager.Save, and an overwrite goes through SaveWithCompletePath onto the matching file.
 * BookmarkEnumerator walks the same file list and can filter by module.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

using zenmeVel.dbEngine;
using zenmeVel.dbEngine.Properties;
using zenmeVel.Logging;

namespace zenmeVel.dbEngine.Configuration
{
  public class BookmarkFolder : IDisposable, IEquatable<BookmarkFolder>
  {
    /// <summary>
    /// Kept for the folder's lifetime; Dispose only switches its events off.
    /// </summary>
    protected FileSystemWatcher fileSystemWatcher;
    protected string fullPath;
    protected string name;

    public BookmarkFolder(string fullPath)
    {
      if (!Directory.Exists(fullPath))
      {
        Directory.CreateDirectory(fullPath);
      }

      name = new DirectoryInfo(fullPath).Name;
      this.fullPath = fullPath;

      // FullPath always ends in a backslash, so a path given with or without one ends up as the
      // same string for Equals.
      if (!this.fullPath.EndsWith("\\"))
        this.fullPath += "\\";

      // Only the top level is watched; changes are not raised as content, just as a signal that
      // the folder must be reread.
      // The watcher is given the path with the platform's separators: where "\\" is no
      // separator, a watcher on the written path would see no change.
      fileSystemWatcher = new FileSystemWatcher(FullPath.Replace('\\', Path.DirectorySeparatorChar), "*.*");
      fileSystemWatcher.IncludeSubdirectories = false;
      // Changed is not subscribed, so only creation, deletion and renaming raise FolderInvalid.
      // With no SynchronizingObject set, these handlers run on a thread-pool thread.
      fileSystemWatcher.Created += new System.IO.FileSystemEventHandler(fileSystemWatcher_Created);
      fileSystemWatcher.Deleted += new System.IO.FileSystemEventHandler(fileSystemWatcher_Deleted);
      fileSystemWatcher.Renamed += new System.IO.RenamedEventHandler(fileSystemWatcher_Renamed);
      fileSystemWatcher.EnableRaisingEvents = true;
    }

    /// <summary>
    /// Each handler raises FolderInvalid with null event args, so listeners learn only that the
    /// folder must be reread.
    /// </summary>
    void fileSystemWatcher_Renamed(object sender, System.IO.RenamedEventArgs e)
    {
      if (FolderInvalid != null)
      {
        FolderInvalid(this, null);
      }
    }

    void fileSystemWatcher_Deleted(object sender, System.IO.FileSystemEventArgs e)
    {
      if (FolderInvalid != null)
      {
        FolderInvalid(this, null);
      }
    }

    void fileSystemWatcher_Created(object sender, System.IO.FileSystemEventArgs e)
    {
      if (FolderInvalid != null)
      {
        FolderInvalid(this, null);
      }
    }

    public string FullPath
    {
      get
      {
        return fullPath;
      }
    }

    public string Name
    {
      get
      {
        return name;
      }
    }

    public override string ToString()
    {
      return Name;
    }

    /// <summary>
    /// Matches on the name stored inside each file, exactly and case-sensitively, not on the
    /// filename. With overwrite, the first match is rewritten in place and keeps its filename;
    /// without it, a match throws BookmarkAddedTwiceException. A null bookmark throws
    /// ArgumentNullException.
    /// </summary>
    public virtual void AddStoredBookmark(StoredBookmark bookmark, bool overwrite)
    {
      if (bookmark == null)
      {
        throw new ArgumentNullException();
      }

      foreach (string filename in Directory.GetFiles(FullPath, "*" + Settings.Default.zenmeVelBookmark))
      {
        Configuration.StoredBookmark testBookmark = BookmarkManager.Load(filename);
        if (testBookmark != null && testBookmark.Name == bookmark.Name)
        {
          if (overwrite)
          {
            dbEngine.Configuration.BookmarkManager.SaveWithCompletePath(filename, bookmark);
            return;
          }
          else
            throw new BookmarkAddedTwiceException();
        }
      }

      // When nothing matches, Save builds a filename from the name and numbers it if that file is
      // taken. Different names that map to the same filename therefore still get separate files.
      dbEngine.Configuration.BookmarkManager.Save(FullPath, bookmark);
    }

    public virtual void AddStoredBookmark(StoredBookmark bookmark)
    {
      AddStoredBookmark(bookmark, false);
    }

    /// <summary>
    /// No restriction is passed, so every loadable bookmark in the folder is listed.
    /// </summary>
    public virtual BookmarkEnumerator GetBookmarkEnumerator()
    {
      return new BookmarkEnumerator(this, null);
    }

    public virtual BookmarkEnumerator GetBookmarkEnumerator(ModuleInterface.Interfaces.Module.IModule restriction)
    {
      return new BookmarkEnumerator(this, restriction);
    }

    /// <summary>
    /// Deletes only the first file whose stored name matches, and throws ArgumentException when
    /// none does.
    /// </summary>
    public void DeleteBookmark(string name)
    {
      foreach (string filename in Directory.GetFiles(FullPath, "*" + Settings.Default.zenmeVelBookmark))
      {
        Configuration.StoredBookmark testBookmark = BookmarkManager.Load(filename);
        if (testBookmark != null && testBookmark.Name == name)
        {
          File.Delete(filename);
          return;
        }
      }

      throw new ArgumentException();
    }

    /// <summary>
    /// Acts as both the sequence and its cursor, because GetEnumerator returns this object. After
    /// one foreach has run to the end, a second one yields nothing until Reset is called. Dispose
    /// does nothing.
    /// </summary>
    public class BookmarkEnumerator : IEnumerable<StoredBookmark>,
                                      IEnumerable,
                                      IEnumerator<StoredBookmark>,
                                      IEnumerator,
                                      IDisposable
    {
      protected IEnumerator bookmarkEnumerator;
      protected ModuleInterface.Interfaces.Module.IModule restriction;

      public BookmarkEnumerator(BookmarkFolder bookmarkFolder, ModuleInterface.Interfaces.Module.IModule restriction)
      {
        if (bookmarkFolder == null)
        {
          throw new ArgumentNullException();
        }

        // CreateEnumerator is virtual and runs here, before any derived constructor body, so
        // overrides may rely only on the folder argument.
        bookmarkEnumerator = CreateEnumerator(bookmarkFolder);
        this.restriction = restriction;
      }

      /// <summary>
      /// Takes a snapshot of the file list, so later files are not seen. A listing failure gives an
      /// empty sequence instead of an exception.
      /// </summary>
      protected virtual IEnumerator CreateEnumerator(BookmarkFolder bookmarkFolder)
      {
        try
        {
          return Directory.GetFiles(bookmarkFolder.FullPath, "*" + Settings.Default.zenmeVelBookmark).GetEnumerator();
        }
        catch
        {
          return new string[0].GetEnumerator();
        }
      }

      public StoredBookmark Current
      {
        get
        {
          return GetCurrent();
        }
      }

      object IEnumerator.Current
      {
        get
        {
          return GetCurrent();
        }
      }

      /// <summary>
      /// Reloads the file on every call, so MoveNext's check and the caller's read of Current each
      /// parse it. Returns null for an unreadable file, or when a restriction is set and the
      /// bookmark's server belongs to another module. Bookmarks without a server pass any
      /// restriction.
      /// </summary>
      private StoredBookmark GetCurrent()
      {
        dbEngine.Configuration.StoredBookmark bookmark =
          BookmarkManager.Load((string)bookmarkEnumerator.Current);

        // Loading the bookmark was not possible
        if (bookmark == null)
          return null;

        // There is a restriction and the bookmark has a server
        if (restriction != null && bookmark.Server != null)
        {
          if (!object.Equals(restriction, bookmark.Server.Module))
            return null; // The bookmark is for another Module
        }

        return bookmark;
      }

      /// <summary>
      /// Skips entries for which Current is null, so callers see only loadable, matching bookmarks.
      /// Returns false once the file list is exhausted.
      /// </summary>
      public bool MoveNext()
      {
        do
        {
          if (!bookmarkEnumerator.MoveNext())
          {
            return false;
          }
        } while (Current == null);
        return true;
      }

      public void Reset()
      {
        bookmarkEnumerator.Reset();
      }

      public IEnumerator<zenmeVel.dbEngine.Configuration.StoredBookmark> GetEnumerator()
      {
        return this;
      }

      public void Dispose()
      {
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return (IEnumerator)this;
      }
    }

    /// <summary>
    /// Raised from the watcher handlers with null EventArgs.
    /// </summary>
    public event EventHandler FolderInvalid;

    public void Dispose()
    {
      if (fileSystemWatcher != null)
        fileSystemWatcher.EnableRaisingEvents = false;
    }

    /// <summary>
    /// Exact, case-sensitive comparison of the normalized FullPath.
    /// </summary>
    public bool Equals(BookmarkFolder other)
    {
      if (other == null) return false;
      return other.FullPath == this.FullPath;
    }

    public override bool Equals(object obj)
    {
      if (obj == null || !(obj is BookmarkFolder))
        return false;
      return Equals((BookmarkFolder)obj);
    }
  }
}
