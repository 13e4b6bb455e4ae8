namespace zenmeVel.ModuleInterface.Interfaces.Nodes.Flags
{
    /// <summary>
    /// marks a node that is a view
    /// </summary>
    public interface IView : zenmeVel.ModuleInterface.Interfaces.DataObject.IDataTable
    {
    }
}
