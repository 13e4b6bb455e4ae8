namespace zenmeVel.ModuleInterface.Interfaces.Module
{
    /// <summary>
    /// marks the module of the Local Data Store, which the program needs for every export
    /// </summary>
    public interface ILDSModule : IModule
    {
    }
}
