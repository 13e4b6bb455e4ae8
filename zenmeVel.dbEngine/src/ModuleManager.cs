/*
 * Finds plug-in DLLs in a configured folder, creates at most one IModule from each, and keeps them
 * in a process-wide singleton for lookups. The private constructor runs LoadModules once, so the
 * module list and the LDS module reference are fixed after the first GetModuleManager call.
 * Lookups then walk loadedModules: by ToString name, by file extension through the FileServer
 * objects each module returns, and from a node up its parent chain to the owning server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.Logging;
using System.Reflection;
using zenmeVel.dbEngine.Properties;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ActivationClient;

namespace zenmeVel.dbEngine
{
    /// <summary>
    /// Diese Klasse lädt die Module, initialsiert sie und bietet Methoden an,
    /// um auf Module und ihre Server/Knoten zugreifen zu können.
    /// </summary>
    public class ModuleManager
    {
        /// <summary>
        /// Statische Supporterklasse, die die Content-Klasse als Singleton absichert
        /// </summary>
        private class SingeltonSupporter
        {
            /// <summary>
            /// The nested class's static constructor runs once, on first access to instance. The
            /// manager and its module scan are therefore created lazily by the first
            /// GetModuleManager call, and the CLR guards that creation against concurrent first
            /// calls.
            /// </summary>
            internal static readonly ModuleManager instance;
            static SingeltonSupporter()
            {
                instance = new ModuleManager();
            }
        }

        public static ModuleManager GetModuleManager()
        {
            return SingeltonSupporter.instance;
        }

        /// <summary>
        /// Lädt die Module, erzeugt Instanzen davon und initialisiert sie.
        /// </summary>
        private void LoadModules()
        {
            loadedModules.Clear();
            // The module folder is resolved relative to the Windows Forms start-up path, so a
            // relative ModulePath setting points beside the executable.
            string moduleDir = Path.Combine(System.Windows.Forms.Application.StartupPath, Settings.Default.ModulePath);
            try
            {
                foreach (string filename in Directory.GetFiles(moduleDir, "*.dll"))
                {
                    // A DLL that fails to load, exposes no loadable types or cannot be
                    // instantiated is logged and skipped, and the remaining files are still
                    // scanned.
                    try
                    {
                        IModule loadedModule = null;
                        Assembly file = Assembly.LoadFrom(filename);
                        foreach (Type t in file.GetTypes())
                        {
                            if (t.IsPublic && !t.IsAbstract)
                            {
                                // The interface is looked up by its full name with case-sensitive
                                // matching, and only public, non-abstract types reach this check.
                                Type i = t.GetInterface("zenmeVel.ModuleInterface.Interfaces.Module.IModule", false);
                                if (i != null)
                                {
                                    // The module type needs a constructor that takes the root
                                    // logger and the MaxCopiedDataRecords value; otherwise
                                    // CreateInstance throws and the per-file catch skips the DLL.
                                    loadedModule = (IModule)Activator.CreateInstance(t, RootLogger.GetRootLogger(), zenmeVel.ActivationClient.Manager.EvaluationManager.MaxCopiedDataRecords);
                                    // Both branches break, so only the first qualifying type in an
                                    // assembly is tried. It is kept when it implements ILDSModule
                                    // or its LicenseString equals "Test"; otherwise it is set to
                                    // null and the file adds nothing.
                                    if (loadedModule is ILDSModule || loadedModule.LicenseString == "Test")
                                    {
                                        break;
                                    }
                                    loadedModule = null;
                                    break;
                                }
                            }
                        }
                        if (loadedModule != null)
                        {
                            if (loadedModule is ILDSModule)
                            {
                                // If several files provide an ILDSModule, the last one scanned
                                // becomes ldsModule.
                                ldsModule = (ILDSModule)loadedModule;
                            }
                            loadedModules.Add(loadedModule);
                        }
                    }
                    catch (Exception expt)
                    {
                        RootLogger.Info(String.Format(Resources.Cannotloadmodule0, filename), expt);
                    }
                }
                // This exception is caught by the outer handler below and only logged.
                // Construction still completes with ldsModule null, and GetLDSModule then returns
                // null.
                if (ldsModule == null)
                {
                    throw new Exception(Resources.UnabletoloadtheLocalDataStoreModulewhichisimportantforexportingdataPErrorsmayoccurP);
                }
            }
            catch (Exception expt)
            {
                // A missing or unreadable module folder also ends here, leaving loadedModules
                // empty.
                RootLogger.Info(String.Format(Resources.Cannotaccessthemoduledirectory0, moduleDir), expt);
            }
        }

        /// <summary>
        /// Eine Liste an geladenen Modulen, die in einer Liste zurück gegeben wird
        /// </summary>
        /// <returns></returns>
        public List<IModule> GetModules()
        {
            // A new list is returned, so callers can change it without altering the manager's own
            // list.
            List<IModule> ret = new List<IModule>();
            foreach (IModule module in loadedModules)
            {
                ret.Add(module);
            }
            return ret;
        }

        /// <summary>
        /// Sucht ein geladenes Modul anhand seines Namens.
        /// </summary>
        /// <returns>Das jeweilige Modul</returns>
        public IModule GetModule(string name)
        {
            foreach (IModule module in loadedModules)
            {
                // Names are compared with exact, case-sensitive equality against each module's
                // ToString result. The first match in load order wins, and no match throws
                // ArgumentException rather than returning null.
                if (module.ToString() == name)
                {
                    return module;
                }
            }
            throw new ArgumentException(String.Format(Resources.Themodule0isunknownornotloadedP, name));
        }



        /// <summary>
        /// Gibt das LDS zurück.
        /// </summary>
        /// <returns>Das System vom Typ ILDSModule.</returns>
        public ILDSModule GetLDSModule()
        {
            return ldsModule;
        }

        /// <summary>
        /// Gibt den Server zurück, der dem angegebenen Dateityp zugewiesen ist.
        /// </summary>
        /// <param name="extension">Der Dateityp, zu welchem ein Server erwartet wird.</param>
        /// <returns>Den Server, welcher dem Dateityp entspricht, oder null.</returns>
        public IServer GetServerFromFileExtension(string extension)
        {
            // Extensions are compared with ordinal, case-sensitive equality, so the caller must
            // pass exactly the form the servers list. The first server in module order wins.
            foreach (FileServer fileServer in GetAllFileServers())
            {
                foreach (string ext in fileServer.FileExtensions)
                {
                    if (ext == extension)
                    {
                        return fileServer;
                    }
                }
            }
            return null;
        }


        public List<FileServer> GetAllFileServers()
        {
            List<FileServer> servers = new List<FileServer>();
            foreach (IModule module in loadedModules)
            {
                // GetNewServer is called on every module each time this runs, and servers that are
                // not FileServer objects are left out.
                IServer server = module.GetNewServer();
                if (server is FileServer)
                {
                    servers.Add(server as FileServer);
                }
            }
            return servers;
        }

        public List<string> GetAllFileExtensions()
        {
            List<string> extensions = new List<string>();
            foreach (FileServer server in GetAllFileServers())
            {
                extensions.AddRange(server.FileExtensions);
            }
            return extensions;
        }

        public IModule GetModuleFromServer(IServer server)
        {
            return server.Module;
        }

        public IServer GetServerFromNode(INode node)
        {
            // Walks up through ParentNode until a node is an IServer. A null start node, or
            // reaching the root without finding a server, returns null; because the IServer check
            // comes first, a server passed in is returned as is.
            INode parentNode = node;
            while (true)
            {
                if (parentNode is IServer)
                {
                    return parentNode as IServer;
                }
                if (parentNode == null)
                {
                    return null;
                }
                parentNode = parentNode.ParentNode;
            }
        }

        public int ModuleCount
        {
            get
            {
                return loadedModules.Count;
            }
        }

        ILDSModule ldsModule = null;                                 // Eine Instanz des Local-Data-Store
        List<IModule> loadedModules = new List<IModule>();

        private ModuleManager()                                      // privater Konstruktor -> Singleton
        {
            LoadModules();
        }


    }


}
