/*
 * Provides the root bookmark folder under the user's application-data directory as a lazily
 * created singleton. It also holds the static helpers every bookmark folder uses to read and write
 * bookmark files. A bookmark file is an XML document whose bookmark element carries the module
 * type and the bookmark name. That element has a server child written by the server itself and an
 * optional table child. Load and SaveWithCompletePath mirror each other: the type string written
 * from the server's module must resolve back through GetModule on load.
 */
using System;
using System.IO;
using System.Xml;

using zenmeVel.ModuleInterface;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

using zenmeVel.Logging;

using zenmeVel.dbEngine.Properties;

namespace zenmeVel.dbEngine.Configuration
{
  public class BookmarkManager : zenmeVel.dbEngine.Configuration.BookmarkFolder
  {
    /// <summary>
    /// The root directory is AppData, then AppDataPath, then BookmarksPath; the base constructor
    /// creates it if it is missing.
    /// </summary>
    private BookmarkManager() : base(
      Path.Combine(
        Path.Combine(
           System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
           Settings.Default.AppDataPath),
       Settings.Default.BookmarksPath))
    {      
    }

    public static BookmarkManager GetRoot()
    {
      return SingeltonSupporter.instance;
    }

    public static BookmarkFolder GetRecentFolder()
    {
      return RecentBookmarkFolder.GetRoot();
    }

    /// <summary>
    /// Any failure is logged at info level and returns null. This covers a missing file, malformed
    /// XML, no bookmark element with non-empty type and name, or a module that cannot be resolved.
    /// Callers treat null as an unreadable file and skip it.
    /// </summary>
    public static StoredBookmark Load(string path)
    {
      try
      {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the file are not fetched.
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(path);
        System.Xml.XmlElement rootNode = xmlDoc.SelectSingleNode("//bookmark[@type!=''][@name!='']") as System.Xml.XmlElement;

        string bookmarkType = rootNode.GetAttribute("type");
        string bookmarkName = rootNode.GetAttribute("name");

        zenmeVel.ModuleInterface.Interfaces.Module.IModule module =
          ModuleManager.GetModuleManager().GetModule(bookmarkType);

        System.Xml.XmlElement serverNode = rootNode.SelectSingleNode("server") as System.Xml.XmlElement;
        IServer server = module.GetNewServer();
        server.LoadXML(serverNode);

        System.Xml.XmlElement tableNode = rootNode.SelectSingleNode("table") as System.Xml.XmlElement;
        IDataTable table = null;
        // The table is optional; without a table element the bookmark holds only a server.
        if (tableNode != null)
        {
          table = server.LoadDataTable(tableNode);
        }

        StoredBookmark profile = new StoredBookmark(bookmarkName, server, table);
        return profile;
      }
      catch (Exception e)
      {
        RootLogger.GetRootLogger().LogInfo(String.Format(Resources.UnableToLoadBookmarkFromFile0, path), e);
        return null;
      }
    }

    /// <summary>
    /// Trims the name and replaces every character other than word characters, dot and hyphen with
    /// an underscore. It then keeps the last 50 characters and strips leading and trailing dots and
    /// hyphens. Example: "  My Db: prod.  " becomes "My_Db__prod." and then "My_Db__prod".
    /// </summary>
    public static string FilenameFromTitle(string name)
    {
      string fileName = name.Trim();
      fileName = System.Text.RegularExpressions.Regex.Replace(fileName, "[^\\w\\.-]", "_");

      const int MaxCount = 50;
      if (fileName.Length > MaxCount)
      {
        // Keeps the tail of a long name, not its head.
        fileName = fileName.Substring(fileName.Length - MaxCount);
      }

      char[] chars = new char[] { '-', '.' };
      fileName = fileName.TrimStart(chars);
      fileName = fileName.TrimEnd(chars);

      return fileName;
    }

    public static string SaveWithCompletePath(string path, StoredBookmark bookmark)
    {
      // Create the document
      XmlDocument xmlDoc = new XmlDocument();
      XmlDeclaration d = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);

      XmlElement rootNode = xmlDoc.CreateElement("bookmark");

      rootNode.SetAttribute("type", ModuleManager.GetModuleManager().GetModuleFromServer(bookmark.Server).ToString());
      rootNode.SetAttribute("name", bookmark.Name);

      // Save the server
      XmlElement serverNode = xmlDoc.CreateElement("server");
      bookmark.Server.SaveXML(serverNode);
      rootNode.AppendChild(serverNode);

      // The document is still empty here, so the declaration lands first and the root appended
      // next follows it.
      xmlDoc.InsertBefore(d, xmlDoc.DocumentElement);
      xmlDoc.AppendChild(rootNode);

      // Save the table
      if (bookmark.Table != null)
      {
        XmlElement tableNode = xmlDoc.CreateElement("table");
        bookmark.Server.SaveDataTable(tableNode, bookmark.Table);

        rootNode.AppendChild(tableNode);
      }

      // Does it exist the directory?
      if (!Directory.Exists(Path.GetDirectoryName(path)))
      {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
      }

      xmlDoc.Save(path);

      return path;
    }

    /// <summary>
    /// Never overwrites an existing file. If the derived filename is taken, it tries "name (1)",
    /// then "name (2)" and so on. Example: with "a" plus the extension already present, the
    /// bookmark is saved as "a (1)" plus the extension.
    /// </summary>
    public static string Save(string parentPath, StoredBookmark bookmark)
    {      
      string bookmarkFilename = FilenameFromTitle(bookmark.Name);
      string bookmarkFilenameTemp = bookmarkFilename;
      int i = 0;
      while (File.Exists(Path.Combine(parentPath, bookmarkFilenameTemp + Settings.Default.zenmeVelBookmark)))
      {
        i++;
        bookmarkFilenameTemp = bookmarkFilename + " (" + i + ")";
      }
      
      string path = Path.Combine(parentPath, bookmarkFilenameTemp + Settings.Default.zenmeVelBookmark);

      return SaveWithCompletePath(path, bookmark);
    }

    /// <summary>
    /// The explicit static constructor delays creating the instance until GetRoot is first called.
    /// </summary>
    private class SingeltonSupporter
    {
      static SingeltonSupporter() { }

      internal static readonly BookmarkManager instance = new BookmarkManager();
    }
  }
}
