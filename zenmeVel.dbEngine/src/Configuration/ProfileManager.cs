/*
 * Provides the root profile folder under the user's application-data directory as a lazily created
 * singleton. It also holds the static helpers that read and write profile files for every profile
 * folder. A profile file is an XML document whose profile element carries the module type and the
 * profile name. The profile writes its own settings into a child element named server. Load and
 * SaveWithCompletePath mirror each other, so the type written from GetModuleFromProfile must
 * resolve back through GetModule.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using zenmeVel.ModuleInterface;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

using zenmeVel.dbEngine.Profiles;

using zenmeVel.Logging;

using zenmeVel.dbEngine.Properties;

namespace zenmeVel.dbEngine.Configuration
{
  public class ProfileManager : zenmeVel.dbEngine.Configuration.ProfileFolder
  {
    private ProfileManager() : base(
      Path.Combine(
        Path.Combine(
           System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
           Settings.Default.AppDataPath),
       Settings.Default.ProfilesPath))
    {      
    }

    public static ProfileManager GetRoot()
    {
      return SingeltonSupporter.instance;
    }

    public static ProfileFolder GetRecentFolder()
    {
      return RecentProfileFolder.GetRoot();
    }

    /// <summary>
    /// Any failure is logged at info level and returns null. This covers a missing file, malformed
    /// XML, no profile element with non-empty type and name, or a module that cannot be resolved.
    /// Folders and enumerators treat null as a file to skip.
    /// </summary>
    public static StoredProfile Load(string path)
    {
      try
      {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(path);
        XmlElement rootNode = xmlDoc.SelectSingleNode("//profile[@type!=''][@name!='']") as System.Xml.XmlElement;

        string profileType = rootNode.GetAttribute("type");
        string profileName = rootNode.GetAttribute("name");

        zenmeVel.ModuleInterface.Interfaces.Module.IModule module =
          ModuleManager.GetModuleManager().GetModule(profileType);

        XmlElement serverNode = rootNode.SelectSingleNode("server") as System.Xml.XmlElement;
        // The module creates an empty profile, which then fills itself from the server element.
        IProfile profile = module.GetNewProfile();
        profile.LoadXML(serverNode);

        StoredProfile prof = new StoredProfile(profileName, profile);

        return prof;
      }
      catch(Exception e)
      {
        RootLogger.GetRootLogger().LogInfo(String.Format(Resources.UnableToLoadProfileFromFile0, path), e);
        return null;
      }
    }

    /// <summary>
    /// Uses the same rules as for bookmarks. Characters other than word characters, dot and hyphen
    /// become underscores, only the last 50 characters are kept, and leading and trailing dots and
    /// hyphens are removed. Example: "a/b." becomes "a_b." and then "a_b".
    /// </summary>
    public static string FilenameFromTitle(string name)
    {
      string fileName = name.Trim();
      fileName = System.Text.RegularExpressions.Regex.Replace(fileName, "[^\\w\\.-]", "_");

      const int MaxCount = 50;
      if (fileName.Length > MaxCount)
      {
        fileName = fileName.Substring(fileName.Length - MaxCount);
      }

      char[] chars = new char[] { '-', '.' };
      fileName = fileName.TrimStart(chars);
      fileName = fileName.TrimEnd(chars);

      return fileName;
    }
    
    public static string SaveWithCompletePath(string path, StoredProfile profile)
    {
      // Create the document
      XmlDocument xmlDoc = new XmlDocument();
      XmlDeclaration d = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);

      XmlElement rootNode = xmlDoc.CreateElement("profile");

      rootNode.SetAttribute("type", ModuleManager.GetModuleManager().GetModuleFromProfile(profile.Profile).ToString());
      rootNode.SetAttribute("name", profile.Name);

      XmlElement serverNode = xmlDoc.CreateElement("server");
      profile.Profile.SaveXML(serverNode);

      // The document is still empty, so the declaration becomes its first node and the root
      // appended below follows it.
      xmlDoc.InsertBefore(d, xmlDoc.DocumentElement);

      rootNode.AppendChild(serverNode);
      xmlDoc.AppendChild(rootNode);

      // Does it exist the directory? 
      if (!Directory.Exists(Path.GetDirectoryName(path)))
      {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
      }

      xmlDoc.Save(path);

      return path;
    }

    /// <summary>
    /// Never overwrites an existing file. With "p" plus the extension taken, the profile is saved
    /// as "p (1)", then "p (2)" and so on.
    /// </summary>
    public static string Save(string parentPath, StoredProfile profile)
    {      
      // 1. Create the filename from the title of the profile. 
      string profileFilename = FilenameFromTitle(profile.Name);

      // 2. Find a filename that is not used yet
      string profileFilenameTemp = profileFilename;
      int i = 0;
      while(File.Exists(Path.Combine(parentPath, profileFilenameTemp + Settings.Default.zenmeVelProfile)))
      {
        i++;
        profileFilenameTemp = profileFilename + " ("+i+")";
      }
      
      string path = Path.Combine(parentPath, profileFilenameTemp + Settings.Default.zenmeVelProfile);

      return SaveWithCompletePath(path, profile);
    }
    
    /// <summary>
    /// The explicit static constructor delays creating the instance until GetRoot is first called.
    /// </summary>
    private class SingeltonSupporter
    {
      static SingeltonSupporter() { }

      internal static readonly ProfileManager instance = new ProfileManager();      
    }
  }
}
