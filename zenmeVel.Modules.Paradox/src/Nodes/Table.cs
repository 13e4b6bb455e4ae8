using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;

namespace zenmeVel.Modules.Paradox.Nodes
{
    /// <summary>
    /// Table node of a Paradox folder. It carries only the ITable flag and adds no members of its own.
    /// </summary>
    public class Table : DataObject, ITable
    {
        public Table(Server server, string name) : base(server, name) { }
    }
}
