using System;

using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

namespace zenmeVel.dbEngine.Configuration
{
	public class StoredBookmark
	{
		private string name;
		private IServer server;
		private IDataTable table;

		public StoredBookmark(string name, IServer server) : this(name, server, null) { }

		/// <summary>
		/// Name and server are required; table may be null for a bookmark that points at a server
		/// only.
		/// </summary>
		public StoredBookmark(string name, IServer server, IDataTable table)
		{
			if (name == null || server == null)
			{
				throw new ArgumentNullException();
			}
			this.name = name;
			this.server = server;
			this.table = table;
		}

		public string Name {
			get { return name; }
		}

		public IServer Server {
			get { return server; }
		}

		public IDataTable Table {
			get { return table; }
		}

		/// <summary>
		/// The name is what list controls show for a bookmark.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Bookmarks are named uniquely in their folder, so two bookmarks loaded from the same file
		/// at different times are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			StoredBookmark other = obj as StoredBookmark;
			return other != null && other.name == name;
		}

		public override int GetHashCode()
		{
			return name.GetHashCode();
		}
	}
}
