/*
 * Keeps a capped list of recently used bookmarks in its own folder under the application-data
 * directory, as a singleton. Adding always overwrites a bookmark of the same name and then deletes
 * the oldest files until no more than 20 bookmark files remain. Its parameterless enumerator lists
 * bookmarks newest first by file creation time, while trimming picks files by last-write time.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

using zenmeVel.dbEngine.Properties;

using zenmeVel.dbEngine;
using zenmeVel.Logging;

namespace zenmeVel.dbEngine.Configuration
{
  public class RecentBookmarkFolder : BookmarkFolder
  {
    protected readonly int maxRecentFiles = 20;

    private RecentBookmarkFolder()
      : base(
      Path.Combine(
        Path.Combine(
           System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
           Settings.Default.AppDataPath),
       Settings.Default.RecentBookmarksPath)
      )
    {
    }

    public static RecentBookmarkFolder GetRoot()
    {
      return SingeltonSupporter.instance;
    }

    /// <summary>
    /// The overwrite argument is ignored, so reusing a name rewrites that bookmark's file instead
    /// of throwing. Example: if the folder holds 23 bookmark files after the save, the three oldest
    /// are deleted.
    /// </summary>
    public override void AddStoredBookmark(StoredBookmark bookmark, bool overwrite)
    {
      base.AddStoredBookmark(bookmark, true);
      // Limit the deletion count to 50.
      for (int i = 0; i < 50 && Directory.GetFiles(FullPath, "*" + Settings.Default.zenmeVelBookmark).Length > maxRecentFiles; i++)
        DeleteOldest();
    }

    public override void AddStoredBookmark(StoredBookmark bookmark)
    {
      AddStoredBookmark(bookmark, true);
    }

    /// <summary>
    /// Picks the file with the earliest last-write time among all files in the folder, whatever
    /// their extension, and deletes it. A failed delete is logged, not thrown. An empty folder
    /// deletes nothing.
    /// </summary>
    protected void DeleteOldest()
    {
      DateTime oldestTime = DateTime.MaxValue;
      string oldestFile = "";

      foreach (string filename in Directory.GetFiles(FullPath))
      {
        if (File.GetLastWriteTime(filename) < oldestTime)
        {
          oldestTime = File.GetLastWriteTime(filename);
          oldestFile = filename;
        }
      }

      try
      {
        if (oldestFile != "")
          File.Delete(oldestFile);
      }
      catch (Exception e)
      {
        RootLogger.GetRootLogger().LogError(Resources.UnableToDeleteOldestRecentBookmark, e);
      }
    }

    /// <summary>
    /// Only this overload is sorted. The overload taking a module restriction is inherited and
    /// lists files in the order Directory.GetFiles returns them.
    /// </summary>
    public override BookmarkEnumerator GetBookmarkEnumerator()
    {
      return new RecentBookmarkEnumerator(this);
    }

    private class SingeltonSupporter
    {
      static SingeltonSupporter() { }

      internal static readonly RecentBookmarkFolder instance = new RecentBookmarkFolder();
    }

    public class RecentBookmarkEnumerator : BookmarkFolder.BookmarkEnumerator
    {
      public RecentBookmarkEnumerator(BookmarkFolder folder)
        : base(folder, null) { }

      protected override IEnumerator CreateEnumerator(BookmarkFolder bookmarkFolder)
      {
        List<string> files = new List<string>(Directory.GetFiles(bookmarkFolder.FullPath, "*" + Settings.Default.zenmeVelBookmark));

        files.Sort(new RecentBookmarkFolder.CompareFileByDate());

        return files.GetEnumerator();
      }
    }

    /// <summary>
    /// Orders newest first by comparing y to x, so a file created at 11:00 sorts before one created
    /// at 10:00.
    /// </summary>
    public class CompareFileByDate : IComparer<string>
    {
      public int Compare(string x, string y)
      {
        FileInfo fileInfoX = new FileInfo(x);
        FileInfo fileInfoY = new FileInfo(y);

        DateTime xCreationTime = fileInfoX.CreationTime;
        DateTime yCreationTime = fileInfoY.CreationTime;

        return DateTime.Compare(yCreationTime, xCreationTime);
      }
    }
  }
}
