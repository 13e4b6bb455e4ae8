/*
 * Keeps one shared profile folder under the user's application data directory, and reads and
 * writes copy profiles as XML files. Load returns the first `profile` element with a non-empty
 * `name` as a StoredProfile, or logs the error and returns null. Save builds a file name from the
 * profile title and numbers it so no existing file is overwritten, then hands the full path to
 * SaveWithCompletePath. That method writes the name attribute and lets the profile fill in its own
 * child content.
 */
using System;
using System.IO;
using System.Xml;

using zenmeVel.Logging;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.dbEngine.Profiles;

namespace zenmeVel.dbEngine.Configuration
{
	public class ProfileManager : ProfileFolder
	{
		/// <summary>
		/// The root path joins the application data folder, AppDataPath and ProfilesPath from
		/// settings. The constructor is private, so only the nested holder class creates the
		/// instance.
		/// </summary>
		private ProfileManager() : base(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Properties.Settings.Default.AppDataPath), Properties.Settings.Default.ProfilesPath)) { }

		public static ProfileManager GetRoot()
		{
			return SingeltonSupporter.instance;
		}

		public static ProfileFolder GetRecentFolder()
		{
			return RecentProfileFolder.GetRoot();
		}

		public static StoredProfile Load(string path)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, external DTDs and entities are not fetched while the file is
				// parsed.
				doc.XmlResolver = null;
				// Values made of white space only, such as a split at a space, are kept.
				doc.PreserveWhitespace = true;
				doc.Load(path);
				// If no element matches, profileElement is null and GetAttribute throws, which
				// ends in the catch below and returns null.
				XmlElement profileElement = doc.SelectSingleNode("//profile[@name!='']") as XmlElement;
				string name = profileElement.GetAttribute("name");

				CopyProfile profile = new CopyProfile();
				profile.LoadXML(profileElement);

				return new StoredProfile(name, profile);
			}
			catch (Exception ex)
			{
				string message = string.Format(Properties.Resources.UnableToLoadProfileFromFile0, path);
				((Logger)RootLogger.GetRootLogger()).LogInfo(message, ex);
				// Callers see null, not an exception, for a missing file, malformed XML or a
				// profile that fails to load.
				return null;
			}
		}

		public static string FilenameFromTitle(string name)
		{
			string suggestedName = name.Trim();
			// Every character other than a word character, dot or hyphen becomes an underscore,
			// e.g. " My Profile/1 " gives "My_Profile_1".
			suggestedName = System.Text.RegularExpressions.Regex.Replace(suggestedName, @"[^\w\.-]", "_");
			// Long names keep their last 50 characters, not their first.
			if (suggestedName.Length > 50)
				suggestedName = suggestedName.Substring(suggestedName.Length - 50);

			char[] charsToTrim = { '-', '.' };
			// Trimming runs after the cut, so the result can be shorter than 50 or empty, e.g.
			// "..." gives "".
			suggestedName = suggestedName.TrimStart(charsToTrim);
			suggestedName = suggestedName.TrimEnd(charsToTrim);

			return suggestedName;
		}

		public static string SaveWithCompletePath(string path, StoredProfile profile)
		{
			XmlDocument doc = new XmlDocument();
			XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", "utf-8", null);
			XmlElement profileElement = doc.CreateElement("profile");
			profileElement.SetAttribute("name", profile.Name);
			doc.InsertBefore(declaration, doc.DocumentElement);
			doc.AppendChild(profileElement);

			profile.Profile.SaveXML(profileElement);
			// Written without indentation, which Load would otherwise read into the values.
			doc.PreserveWhitespace = true;

			// A missing parent directory is created first, so saving into a new folder works.
			if (!Directory.Exists(Path.GetDirectoryName(path)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
			}

			doc.Save(path);

			return path;
		}

		public static string Save(string parentPath, StoredProfile profile)
		{
			string filename = FilenameFromTitle(profile.Name);

			string newName = filename;
			int i = 0;
			// Tries "Daily", then "Daily (1)", "Daily (2)" and so on, each with the profile
			// extension from settings, until no file by that name exists.
			while (File.Exists(Path.Combine(parentPath, newName + Properties.Settings.Default.zenmeVelProfile)))
			{
				i++;
				newName = filename + " (" + i + ")";
			}
			string path = Path.Combine(parentPath, newName + Properties.Settings.Default.zenmeVelProfile);
			return SaveWithCompletePath(path, profile);
		}

		//static nested class for singelton instance
		private class SingeltonSupporter
		{
			/// <summary>
			/// The explicit static constructor makes the instance be built only when this nested
			/// class is first used, in the usual lazy singleton pattern.
			/// </summary>
			static SingeltonSupporter() { }
			internal static readonly ProfileManager instance = new ProfileManager();
			public SingeltonSupporter() { }
		}
	}
}
