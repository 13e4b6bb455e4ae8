/*
 * Keeps a capped list of recently used profiles in its own folder under the application-data
 * directory, as a singleton. Adding always overwrites a profile of the same name, then deletes the
 * oldest files until at most 20 profile files remain. Its enumerator lists profiles newest first
 * by file creation time, while trimming picks files by last-write time.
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
  public class RecentProfileFolder : ProfileFolder
  {
    protected readonly int maxRecentFiles = 20;

    private RecentProfileFolder()
      : base(
      Path.Combine(
        Path.Combine(
           System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
           Settings.Default.AppDataPath),
       Settings.Default.RecentProfilesPath)
      )
    {
    }

    public static RecentProfileFolder GetRoot()
    {
      return SingeltonSupporter.instance;
    }

    public override void AddStoredProfile(StoredProfile profile)
    {
      AddStoredProfile(profile, true);
    }

    /// <summary>
    /// The overwrite argument is ignored, so a repeated name rewrites its file rather than
    /// throwing. Example: if the folder holds 22 profile files after the save, the two oldest are
    /// deleted.
    /// </summary>
    public override void AddStoredProfile(StoredProfile profile, bool overwrite)
    {
      base.AddStoredProfile(profile, true);
      // Limit the deletion count to 50.
      for (int i = 0; i < 50 && Directory.GetFiles(FullPath, "*" + Settings.Default.zenmeVelProfile).Length > maxRecentFiles; i++)
        DeleteOldest();
    }

    /// <summary>
    /// Scans every file in the folder, not only profile files, for the earliest last-write time and
    /// deletes that file. A failed delete is logged, and the caller's loop simply tries again.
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
        if(oldestFile != "")
          File.Delete(oldestFile);
      }
      catch (Exception e)
      {
        RootLogger.GetRootLogger().LogError(Resources.UnableToDeleteOldestRecentProfile, e);
      }
    }

    public override ProfileEnumerator GetProfileEnumerator()
    {
      return new RecentProfileEnumerator(this);
    }

    private class SingeltonSupporter
    {
      static SingeltonSupporter() { }

      internal static readonly RecentProfileFolder instance = new RecentProfileFolder();
    }

    public class RecentProfileEnumerator : ProfileFolder.ProfileEnumerator
    {
      public RecentProfileEnumerator(ProfileFolder profileFolder)
        : base(profileFolder)
      {
      }

      /// <summary>
      /// Returns a sorted copy of the file list; unlike the base version, a listing failure here is
      /// not caught.
      /// </summary>
      protected override IEnumerator CreateEnumerator(ProfileFolder profileFolder)
      {
        List<string> files = new List<string>(Directory.GetFiles(profileFolder.FullPath, "*" + Settings.Default.zenmeVelProfile));

        files.Sort(new RecentProfileFolder.CompareFileByDate());

        return files.GetEnumerator();
      }
    }

    /// <summary>
    /// Sorts newest first by creation time: comparing y to x puts a file created later ahead of an
    /// earlier one.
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
