namespace zenmeVel.Modules.MySQL.Nodes
{
	using zenmeVel.ModuleInterface.Interfaces.Nodes;
	using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
	


	/// <summary>
	/// Implements the IView interface for views of a MySQL database.
	/// </summary>
	public class View : DataObject, IView
	{
		public View(Server server, Database mysqldatabase, string tablename)
			: base(server, mysqldatabase, tablename)
		{ } 



		/// <summary>
		/// Compare for equality.
		/// </summary>
		/// <param name="obj">Object to compare with this object.</param>
		/// <returns>Returns true if the object is equals with this object, false if not.</returns>
		public override bool Equals(object obj)
		{
			View v = obj as View;
			if (v == null)
			{
				return false;
			}
			// Only another View can be equal. A table with the same name in the same database is
			// not.
			return this.name == v.name && this.database.Equals(v.database);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
		public override int GetHashCode()
		{
			// Views that are equal must produce the same ToString value for this hash to stay
			// consistent with Equals.
			return this.ToString().GetHashCode();
		}
	}
}
