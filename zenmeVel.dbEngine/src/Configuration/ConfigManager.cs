/*
 * Holds the application's named profiles in one XML config file under the user's application-data
 * directory, as a singleton. The constructor reads the file once and builds profile objects from
 * the stored type names. If the file is missing or cannot be parsed, it is created or replaced
 * with an empty config element. Callers get or create profiles through GetProfile and write them
 * all back with SaveConfigFile, which rebuilds the config element from the in-memory dictionary.
 * The finalizer also calls SaveConfigFile.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

using zenmeVel.CommonUtils.Interfaces;
using zenmeVel.dbEngine.Profiles;
using zenmeVel.dbEngine.Properties;

using zenmeVel.Logging;

namespace zenmeVel.dbEngine.Configuration
{
  public class ConfigManager
  {
    /// <summary>
    /// Guards the loading and saving of the XML document; GetProfile does not take it.
    /// </summary>
    private object lockObject = new object();

    private XmlElement rootNode;
    private XmlDocument xmlDoc;
    private string file = "";
    private string path = "";    
    /// <summary>
    /// Keyed by profile name. SaveConfigFile writes from this dictionary, not from the XML.
    /// </summary>
    private Dictionary<string, IProfile> profiles = new Dictionary<string, IProfile>();

    public static ConfigManager GetConfigManager()
    {
      return SingeltonSupporter.instance;
    }

    ~ConfigManager()
    {
      SaveConfigFile();
    }

    private ConfigManager()
    {
      path = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                          Settings.Default.AppDataPath);
      file = Path.Combine(path, "config.xml");

      // Check if the file does not exists
      if (!File.Exists(file))
      {        
        RootLogger.Warning(String.Format(Resources.Theconfigurationfile0doesntexistsPAnewfilewillbecreatedP,file));
        // If even an empty file cannot be written, loading is skipped and xmlDoc stays null, so
        // SaveConfigFile writes nothing.
        if (!CreateNewFile())
          return;
      }

      // Load the file
      try
      {
        lock (lockObject)
        {
          try
          {
            LoadConfigFile();
          }
          catch (Exception e)
          {
            RootLogger.Warning(String.Format(Resources.Theconfigfile0hasaninvalidformatPAnewfilewillbecreatedP,file), e);
          // An unparsable file is overwritten with an empty config, so its old profiles are lost.
          // If the reload fails too, the outer catch logs it.
          if (!CreateNewFile())
            return;
          LoadConfigFile();
          }

          // Load the profiles
          XmlNodeList nodeList = rootNode.SelectNodes("profiles/profile[@name!=\"\"][@type!=\"\"]");
          foreach (XmlNode node in nodeList)
          {
            XmlElement xmlElement = node as XmlElement;
            if (xmlElement != null)
            {
              string name = xmlElement.GetAttribute("name");
              string typeString = xmlElement.GetAttribute("type");

              try
              {
                // The type name is the assembly-qualified name written by SaveConfigFile. An
                // unresolvable type, a failed load or a name already in the dictionary lands in
                // the catch below. That profile is logged and skipped, so the first profile with a
                // given name wins.
                Type type = Type.GetType(typeString);
                IProfile profile = CreateProfileInstance(type);
                profile.LoadXML(xmlElement);

                profiles.Add(name, profile);
              }
              catch (Exception e)
              {
                RootLogger.Warning(String.Format(Resources.Theprofile0hasnotavalidtypeorcannotbeloadedP, name), e);
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        RootLogger.Warning(Resources.TheconfigurationfilecannotbecompletlyaccessedbecauseofinvaliddataP, e);
      }
    }

    private bool CreateNewFile()
    {
      try
      {
        Directory.CreateDirectory(path);

        // CreateText overwrites any existing file at this path.
        using (StreamWriter sw = File.CreateText(file))
        {
          sw.Write(
@"<?xml version=""1.0"" encoding=""utf-8""?>
<config>
</config>");
        }

        return true;
      }
      catch (Exception e)
      {
        RootLogger.Error(Resources.AnewconfigurationfilecannotbecreatedP, e);
        return false;
      }
    }

    private void LoadConfigFile()
    {
      xmlDoc = new XmlDocument();
      xmlDoc.XmlResolver = null;
      xmlDoc.Load(file);
      rootNode = xmlDoc.SelectSingleNode("//config") as System.Xml.XmlElement;

      if (rootNode == null)
      {
        throw new Exception(Resources.UnableToFindTheRootNodeConfig);
      }
    }

    public void SaveConfigFile()
    {
      try
      {
        lock (lockObject)
        {
          // Only them make a save.
          if (xmlDoc != null && rootNode != null && file != "")
          {
            // Clears every child and attribute of config, so anything stored there besides the
            // profiles is dropped on save.
            rootNode.RemoveAll();

            XmlElement profileNode = rootNode.OwnerDocument.CreateElement("profiles");

            foreach (KeyValuePair<string, IProfile> pair in profiles)
            {
              // Save the profile
              XmlElement profileElement = profileNode.OwnerDocument.CreateElement("profile");
              profileElement.SetAttribute("name", pair.Key);
              profileElement.SetAttribute("type", pair.Value.GetType().AssemblyQualifiedName);
              ((IXMLStoreable)pair.Value).SaveXML(profileElement);

              profileNode.AppendChild(profileElement);
            }

            rootNode.AppendChild(profileNode);

            // Now save 
            xmlDoc.Save(file);
          }
        }
      }
      catch (Exception e)
      {
        RootLogger.Error(String.Format(Resources.Cannotsavetheconfigfile0P, file), e);
      }
    }

    /// <summary>
    /// An existing entry must have exactly profileType, not a subtype, or an exception is thrown. A
    /// missing name gets a fresh default instance that is added to the dictionary, so the next save
    /// persists it.
    /// </summary>
    public IProfile GetProfile(string name, Type profileType)
    {
      if (profiles.ContainsKey(name))
      {
        if (profiles[name] == null)
        {
          throw new NullReferenceException();
        }

        if (profiles[name].GetType() == profileType)
        {
          return profiles[name];
        }
        else
        {
          throw new Exception(String.Format(Resources.Theprofile0hasnotthecorrecttypeP, name));
        }
      }
      else
      {
        IProfile profile = CreateProfileInstance(profileType);
        profiles.Add(name, profile);
        return profile;
      }
    }

    /// <summary>
    /// Needs a public parameterless constructor. Any failure, including a type that is not an
    /// IProfile, is rethrown as a plain Exception naming the type, without the original as its
    /// inner exception.
    /// </summary>
    private IProfile CreateProfileInstance(Type profileType)
    {
      try
      {
        object o = Activator.CreateInstance(profileType);
        if (o is IProfile)
        {
          return o as IProfile;
        }
        else
        {
          throw new Exception();
        }
      }
      catch
      {
        throw new Exception(String.Format(Resources.Thetype0isnotavalidprofileP, profileType.ToString()));
      }
    }

    private class SingeltonSupporter
    {
      static SingeltonSupporter() { }

      internal static readonly ConfigManager instance = new ConfigManager();
    }
  }
}
