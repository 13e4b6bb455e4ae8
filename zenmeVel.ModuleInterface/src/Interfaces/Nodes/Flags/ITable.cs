namespace zenmeVel.ModuleInterface.Interfaces.Nodes.Flags
{
    /// <summary>
    /// marks a node that is a table
    /// </summary>
    public interface ITable : zenmeVel.ModuleInterface.Interfaces.DataObject.IDataTable
    {
    }
}
