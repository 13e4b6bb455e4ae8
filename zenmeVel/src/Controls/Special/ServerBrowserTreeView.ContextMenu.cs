/*
 * Builds the context menu of a server browser node from the interfaces the node implements. Each
 * capability adds one or more items. Each item's Click handler is one of the tree view's actions,
 * and its Tag is the node, so the handler can read the node back from the sender. The order of the
 * checks fixes the order of the items.
 */
using System;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Features.SQL;

namespace zenmeVel.Controls.Special
{
    public partial class ServerBrowserTreeView
    {
        /// <summary>
        /// Tag of the temporary "Loading..." node at the root.
        /// </summary>
        private class Loading
        {
        }

        /// <summary>
        /// Erstellt das Kontextmenu eines INodes: ein Eintrag je Fähigkeit des Nodes, mit dem Node als Tag.
        /// Das Menu kann leer sein, ist aber nie null.
        /// </summary>
        /// <param name="node">Das Node, für das das Menu erstellt wird.</param>
        private ContextMenuStrip CreateSubNodeContextMenuStrip(INode node)
        {
            ContextMenuStrip nodeContextMenu = new ContextMenuStrip();

            // Browsable tables can be opened in a tab or a window; the select-all SQL item also
            // needs a parent node that executes SQL.
            if (node is IBrowseableDataTable)
            {
                AddContextMenuItem(nodeContextMenu, Properties.Resources.OpenInNewTab, node, OpenInNewTab);
                AddContextMenuItem(nodeContextMenu, Properties.Resources.OpenInNewWindow, node, OpenNewViewerWindow);
                if (node.ParentNode is ISQLExecutable)
                    AddContextMenuItem(nodeContextMenu, Properties.Resources.SelectAllInSQLEditor, node, OpenSQLWindowWithSelectAll);
            }
            // The checks are independent, so a node that matches several gets the items of each;
            // for example, a readable and deletable table gets both quick export and delete all
            // records.
            if (node is ISQLExecutable)
                AddContextMenuItem(nodeContextMenu, Properties.Resources.SQLPPP, node, OpenSQLWindow);
            if (node is IReadableDataTable)
                AddContextMenuItem(nodeContextMenu, Properties.Resources.QuickExportPPP, node, QuickExportTable);
            if (node is IDataTable)
            {
                AddContextMenuItem(nodeContextMenu, Properties.Resources.FieldsPPP, node, OpenFieldWindow);
                AddContextMenuItem(nodeContextMenu, Properties.Resources.Rename, node, RenameTable);
            }
            if (node is IDeletableDataTable)
                AddContextMenuItem(nodeContextMenu, Properties.Resources.DeleteAllRecordsShort, node, RemoveAllRecords);
            if (node is IDropableDataTable)
                AddContextMenuItem(nodeContextMenu, Properties.Resources.DropTableShort, node, DropTable);

            return nodeContextMenu;
        }

        private void AddContextMenuItem(ContextMenuStrip nodeContextMenu, string text, INode node, EventHandler handler)
        {
            // The handler becomes the item's Click handler, and no image is set.
            ToolStripMenuItem menuItem = new ToolStripMenuItem(text, null, handler);
            menuItem.Tag = node;
            nodeContextMenu.Items.Add(menuItem);
        }
    }
}
