/*
 * Provides one shared set of the available copy modes, plus static helpers that ask a mode whether
 * a source or destination table suits it. Each enumeration builds new mode objects, so callers can
 * change what they receive without affecting later enumerations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using zenmeVel.dbEngine.Properties;
using zenmeVel.Logging;
using zenmeVel.ModuleInterface.Interfaces.DataObject;

namespace zenmeVel.dbEngine.CopyModes
{
    public class CopyModeManager : IEnumerable<CopyMode>
    {
        #region Konstruktor

        /// <summary>
        /// Privater Konstruktor
        /// </summary>
        private CopyModeManager() : base() {}

        #endregion

        #region Methoden

        /// <summary>
        /// Gibt die Instanz des Singleton-Objektes wieder
        /// </summary>
        /// <returns>Singeltoninstanz</returns>
        public static CopyModeManager GetCopyModeManager()
        {
            return SingeltonSupporter.instance;
        }

        #endregion

        #region Implementation der Interfaces

        /// <summary>
        /// Each pass yields three new instances in a fixed order: a CopyCopyMode with both flags
        /// false, then UpdateCopyMode, then ExportCopyMode.
        /// </summary>
        public IEnumerator<CopyMode> GetEnumerator()
        {
            yield return new CopyCopyMode();

            yield return new UpdateCopyMode();

            yield return new ExportCopyMode();

            yield break;
        }

        public static bool CheckSourceTableForModeCompatibility(IDataTable table, CopyMode copyMode)
        {
            // If either argument is null, this throws instead of returning false.
            if (table == null || copyMode == null)
            {
                throw new ArgumentNullException();
            }
            return copyMode.CheckSourceTableForCompatibility(table);
        }

        public static bool CheckDestinationTableForModeCompatibility(IDataTable table, CopyMode copyMode)
        {
            if (table == null || copyMode == null)
            {
                throw new ArgumentNullException();
            }
            return copyMode.CheckDestinationTableForCompatibility(table);
        }

        public static bool CheckTablesForModeCompatibility(IDataTable source, IDataTable destination, CopyMode copyMode)
        {
            // Because && short-circuits, a failed source check skips the destination check, so a
            // null destination then gives false rather than an exception.
            return CheckSourceTableForModeCompatibility(source, copyMode)
                && CheckDestinationTableForModeCompatibility(destination, copyMode);
        }

        #endregion

        #region Implementation des Singelton-Patterns

        /// <summary>
        /// Eingebettete Klasse, welche die Singelton-Instanz des übergeordneten Objektes beherbergt
        /// </summary>
        private class SingeltonSupporter
        {
            // Explicit static constructor to tell C# compiler
            // not to mark type as beforefieldinit
            static SingeltonSupporter() { }

            /// <summary>
            /// The nested holder with an explicit static constructor creates the instance on first
            /// use, and only once.
            /// </summary>
            internal static readonly CopyModeManager instance = new CopyModeManager();
        }

        #endregion

        #region Interface-Implementation
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        } 
        #endregion
    }
}
