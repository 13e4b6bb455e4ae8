/*
 * Marks a DataObject on a server with the IView flag and adds no behavior of its own.
 */
using System;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.ModuleInterface.Interfaces.DataObject;

namespace zenmeVel.Modules.Access.Nodes
{
    public class View : DataObject, zenmeVel.ModuleInterface.Interfaces.Nodes.Flags.IView
    {
        public View(Server server, string name) : base(server, name) { }
    }
}
