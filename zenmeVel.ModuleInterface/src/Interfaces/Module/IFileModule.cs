using zenmeVel.ModuleInterface.Controls;

namespace zenmeVel.ModuleInterface.Interfaces.Module
{
    /// <summary>
    /// module of a file based database
    /// </summary>
    public interface IFileModule : IModule
    {
        /// <summary>
        /// return the file connection control
        /// </summary>
        /// <returns>file connection control of this module</returns>
        FileConnectionControl GetFileConnectionControl();
    }
}
