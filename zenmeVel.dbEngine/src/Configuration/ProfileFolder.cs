/*
 * Wraps one directory of profile files in the same way the bookmark folder wraps bookmark files.
 * It creates the directory if needed, adds, lists and deletes profiles by the name stored inside
 * each file, and raises FolderInvalid when entries are created, deleted or renamed. Lookups list
 * the files with the profile extension and parse each one through ProfileManager.Load, skipping
 * files that fail to load. New names are written through ProfileManager.Save, and overwrites
 * through SaveWithCompletePath onto the matching file. ProfileEnumerator walks the file list
 * without any module restriction.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

using zenmeVel.dbEngine;
using zenmeVel.dbEngine.Profiles;
using zenmeVel.dbEngine.Properties;

using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.Logging;

namespace zenmeVel.dbEngine.Configuration
{
  public class ProfileFolder : IDisposable, IEquatable<ProfileFolder>
  {
    /// <summary>
    /// Kept for the folder's lifetime; Dispose only turns its events off.
    /// </summary>
    protected FileSystemWatcher fileSystemWatcher;
    protected string fullPath;
    protected string name;

    public ProfileFolder(string fullPath)
    {
      if (!Directory.Exists(fullPath))
      {
        Directory.CreateDirectory(fullPath);
      }

      name = new DirectoryInfo(fullPath).Name;
      this.fullPath = fullPath;

      // FullPath always ends in a backslash, and Equals compares this normalized string.
      if (!this.fullPath.EndsWith("\\"))
        this.fullPath += "\\";

      // The watcher is given the path with the platform's separators: where "\\" is no
      // separator, a watcher on the written path would see no change.
      fileSystemWatcher = new FileSystemWatcher(FullPath.Replace('\\', Path.DirectorySeparatorChar), "*.*");
      fileSystemWatcher.IncludeSubdirectories = false;
      // Changed is not subscribed, so only creation, deletion and renaming raise FolderInvalid.
      // Handlers run on a thread-pool thread because no SynchronizingObject is set.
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
    /// Matches on the stored name, exactly and case-sensitively, not on the filename. With
    /// overwrite, the first match is rewritten in place under its own filename; without it, a match
    /// throws ProfileAddedTwiceException. A null profile throws ArgumentNullException.
    /// </summary>
    public virtual void AddStoredProfile(StoredProfile profile, bool overwrite)
    {
      if (profile == null)
      {
        throw new ArgumentNullException();
      }

      foreach (string filename in Directory.GetFiles(FullPath, "*" + Settings.Default.zenmeVelProfile))
      {
        Configuration.StoredProfile testProfile = ProfileManager.Load(filename);
        if (testProfile != null && testProfile.Name == profile.Name)
        {
          if (overwrite)
          {
            dbEngine.Configuration.ProfileManager.SaveWithCompletePath(filename, profile);
            return;
          }
          else
            throw new ProfileAddedTwiceException();
        }
      }

      // When nothing matches, Save builds a filename from the name and numbers it if that file is
      // taken. Names that map to the same filename therefore still get separate files.
      dbEngine.Configuration.ProfileManager.Save(FullPath, profile);
    }

    public virtual void AddStoredProfile(StoredProfile profile)
    {
      AddStoredProfile(profile, false);
    }

    public virtual ProfileEnumerator GetProfileEnumerator()
    {      
      return new ProfileEnumerator(this);
    }

    /// <summary>
    /// Deletes only the first file whose stored name matches, and throws ArgumentException when
    /// none does.
    /// </summary>
    public void DeleteProfile(string name)
    {
      foreach (string filename in Directory.GetFiles(FullPath, "*" + Settings.Default.zenmeVelProfile))
      {        
        Configuration.StoredProfile testProfile = ProfileManager.Load(filename);
        if (testProfile != null && testProfile.Name == name)
        {
          File.Delete(filename);
          return;
        }
      }      

      throw new ArgumentException();
    }

    /// <summary>
    /// Acts as both sequence and cursor, since GetEnumerator returns this object. After one full
    /// foreach, another one yields nothing until Reset is called.
    /// </summary>
    public class ProfileEnumerator : IEnumerable<StoredProfile>,
                                     IEnumerable,
                                     IEnumerator<StoredProfile>,
                                     IEnumerator,
                                     IDisposable
    {
      protected IEnumerator profileEnumerator;

      public ProfileEnumerator(ProfileFolder profileFolder)
      {
        if (profileFolder == null)
        {
          throw new ArgumentNullException();
        }

        // CreateEnumerator is virtual and runs inside this constructor, before a derived
        // constructor body, so overrides may use only the folder argument.
        profileEnumerator = CreateEnumerator(profileFolder);
      }

      /// <summary>
      /// Snapshots the file list; a listing failure gives an empty sequence.
      /// </summary>
      protected virtual IEnumerator CreateEnumerator(ProfileFolder profileFolder)
      {
        try
        {
          return Directory.GetFiles(profileFolder.FullPath, "*" + Settings.Default.zenmeVelProfile).GetEnumerator();
        }
        catch
        {
          return new string[0].GetEnumerator();
        }
      }

      /// <summary>
      /// Parses the file on every access; null means the file could not be loaded.
      /// </summary>
      public StoredProfile Current
      {
        get
        {
          return ProfileManager.Load((string)profileEnumerator.Current);
        }
      }

      object IEnumerator.Current
      {
        get
        {
          return ProfileManager.Load((string)profileEnumerator.Current);
        }
      }

      /// <summary>
      /// Skips files whose load returns null. Each yielded profile is parsed here and again when
      /// the caller reads Current.
      /// </summary>
      public bool MoveNext()
      {
        do
        {
          if (!profileEnumerator.MoveNext())
          {
            return false;
          }
        } while (Current == null);
        return true;
      }

      public void Reset()
      {
        profileEnumerator.Reset();
      }

      public IEnumerator<StoredProfile> GetEnumerator()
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

    public event EventHandler FolderInvalid;

    public void Dispose()
    {
      if (fileSystemWatcher != null)
        fileSystemWatcher.EnableRaisingEvents = false;
    }

    /// <summary>
    /// Exact, case-sensitive comparison of the normalized FullPath.
    /// </summary>
    public bool Equals(ProfileFolder other)
    {
      if (other == null) return false;
      return this.FullPath == other.FullPath;
    }

    public override bool Equals(object obj)
    {
      if (obj == null || !(obj is ProfileFolder))
        return false;
      return Equals((ProfileFolder)obj);
    }
  }
}
