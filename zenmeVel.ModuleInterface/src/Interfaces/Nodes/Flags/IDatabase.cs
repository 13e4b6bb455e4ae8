namespace zenmeVel.ModuleInterface.Interfaces.Nodes.Flags
{
    /// <summary>
    /// marks a node that is a database of a server
    /// </summary>
    public interface IDatabase : zenmeVel.ModuleInterface.Interfaces.Nodes.INode
    {
    }
}
