using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace zenmeVel.ModuleInterface.Interfaces.Nodes
{
    /// <summary>
    /// interface that must be implemented for a data object
    /// which is possible to get childs
    /// </summary>
    public interface INode 
    {       
        /// <summary>
        /// Parent node, for servers its null
        /// </summary>
        INode ParentNode
        {
            // Only a server has a null parent, so following ParentNode upward always ends at the
            // server.
            get;
        }

        /// <summary>
        /// all possible structure types of this database
        /// </summary>
        Type[] PossibleStructureTypes
        {
            get;
        }

        /// <summary>
        /// get all childs of the array
        /// </summary>
        /// <param name="cached">if true all data that has already 
        /// been requested is used instead of a new request</param>
        /// <returns>read only collection with the nodes</returns>
        ReadOnlyCollection<INode> GetChilds(bool cached);

        /// <summary>
        /// get all childs of the array
        /// </summary>
        /// <param name="cached">if true all data that was requested is used
        /// instead of a new request</param>
        /// <param name="structureType">the type of the requested database objects</param>
        /// <returns>read only collection with the database objects</returns>
        ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType);

        /// <summary>
        /// get childs async 
        /// </summary>
        /// <param name="cached">if true all data that has already 
        /// been requested is used instead of a new request</param>
        /// <param name="taskId">task id</param>
        void GetChildsAsync(bool cached, object taskId);

        /// <summary>
        /// get childs async 
        /// </summary>
        /// <param name="cached">if true all data that has already 
        /// been requested is used instead of a new request</param>
        /// <param name="taskId">task id</param>
        void GetChildsAsync(bool cached, Type structureType, object taskId);

        /// <summary>
        /// called when the GetChildsAsync is completed
        /// </summary>
        event GetChildsCompletedEventHandler GetChildsCompleted;
    }

    /// <summary>
    /// event arguments of the GetChilds async completed event
    /// </summary>
    public class GetChildsAsyncCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// structures which were the parent node
        /// </summary>
        private ReadOnlyCollection<INode> childs = null;

        /// <summary>
        /// create a result complete object
        /// </summary>
        /// <param name="error">error which occured</param>
        /// <param name="cancelled">true if the operation was cancelled</param>
        /// <param name="userState">user state</param>
        /// <param name="Childs">childs which were received</param>
        public GetChildsAsyncCompletedEventArgs(Exception error, bool cancelled, 
            object userState, ReadOnlyCollection<INode> Childs)
            : base(error, cancelled, userState)
        {
            // The collection is stored as given and may be null, for example when the operation
            // failed or was cancelled.
            this.childs = Childs;
        }
        

        /// <summary>
        /// structures which were the parent node
        /// </summary>
        public ReadOnlyCollection<INode> Childs
        {
            get
            {
                return childs;
            }
        }
    }

    /// <summary>
    /// Delegate method for the GetChildsAsync
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">event arguments</param>
    public delegate void GetChildsCompletedEventHandler(object sender, GetChildsAsyncCompletedEventArgs e);
}
