namespace zenmeVel.dbEngine.Properties
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal Resources()
        {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((object.ReferenceEquals(resourceMan, null)))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("zenmeVel.dbEngine.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        internal static string ActivationRequestRejected {
            get {
                return ResourceManager.GetString("ActivationRequestRejected", resourceCulture);
            }
        }
        internal static string AnewconfigurationfilecannotbecreatedP {
            get {
                return ResourceManager.GetString("AnewconfigurationfilecannotbecreatedP", resourceCulture);
            }
        }
        internal static string Append {
            get {
                return ResourceManager.GetString("Append", resourceCulture);
            }
        }
        internal static string BookmarkHasWrongFormat {
            get {
                return ResourceManager.GetString("BookmarkHasWrongFormat", resourceCulture);
            }
        }
        internal static string Cannotaccessthemoduledirectory0 {
            get {
                return ResourceManager.GetString("Cannotaccessthemoduledirectory0", resourceCulture);
            }
        }
        internal static string Cannotloadmodule0 {
            get {
                return ResourceManager.GetString("Cannotloadmodule0", resourceCulture);
            }
        }
        internal static string Cannotsavetheconfigfile0P {
            get {
                return ResourceManager.GetString("Cannotsavetheconfigfile0P", resourceCulture);
            }
        }
        internal static string DatabaseDoesNotSupportExecutingSQLsDuringCopy {
            get {
                return ResourceManager.GetString("DatabaseDoesNotSupportExecutingSQLsDuringCopy", resourceCulture);
            }
        }
        internal static string DatabaseServerNotFound {
            get {
                return ResourceManager.GetString("DatabaseServerNotFound", resourceCulture);
            }
        }
        internal static string DeleteANDAppend {
            get {
                return ResourceManager.GetString("DeleteANDAppend", resourceCulture);
            }
        }
        internal static string DeleteANDCopy {
            get {
                return ResourceManager.GetString("DeleteANDCopy", resourceCulture);
            }
        }
        internal static string ErrorWhilePreparingDataReader {
            get {
                return ResourceManager.GetString("ErrorWhilePreparingDataReader", resourceCulture);
            }
        }
        internal static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        internal static string FatalcopyerrorP {
            get {
                return ResourceManager.GetString("FatalcopyerrorP", resourceCulture);
            }
        }
        internal static string Generalcopyerror {
            get {
                return ResourceManager.GetString("Generalcopyerror", resourceCulture);
            }
        }
        internal static string ReplacementsDefined {
            get {
                return ResourceManager.GetString("ReplacementsDefined", resourceCulture);
            }
        }
        internal static string SplitUsingRegex {
            get {
                return ResourceManager.GetString("SplitUsingRegex", resourceCulture);
            }
        }
        internal static string SplitUsingStringDelimiters {
            get {
                return ResourceManager.GetString("SplitUsingStringDelimiters", resourceCulture);
            }
        }
        internal static string Table0Created {
            get {
                return ResourceManager.GetString("Table0Created", resourceCulture);
            }
        }
        internal static string TableMappingFinished {
            get {
                return ResourceManager.GetString("TableMappingFinished", resourceCulture);
            }
        }
        internal static string TableMappingLog {
            get {
                return ResourceManager.GetString("TableMappingLog", resourceCulture);
            }
        }
        internal static string TableMappingStarted {
            get {
                return ResourceManager.GetString("TableMappingStarted", resourceCulture);
            }
        }
        internal static string Theconfigfile0hasaninvalidformatPAnewfilewillbecreatedP {
            get {
                return ResourceManager.GetString("Theconfigfile0hasaninvalidformatPAnewfilewillbecreatedP", resourceCulture);
            }
        }
        internal static string Theconfigurationfile0doesntexistsPAnewfilewillbecreatedP {
            get {
                return ResourceManager.GetString("Theconfigurationfile0doesntexistsPAnewfilewillbecreatedP", resourceCulture);
            }
        }
        internal static string TheconfigurationfilecannotbecompletlyaccessedbecauseofinvaliddataP {
            get {
                return ResourceManager.GetString("TheconfigurationfilecannotbecompletlyaccessedbecauseofinvaliddataP", resourceCulture);
            }
        }
        internal static string TheFollowingSQLAsPartOfTheFieldMappingIsNotExecut {
            get {
                return ResourceManager.GetString("TheFollowingSQLAsPartOfTheFieldMappingIsNotExecut", resourceCulture);
            }
        }
        internal static string Themodule0isunknownornotloadedP {
            get {
                return ResourceManager.GetString("Themodule0isunknownornotloadedP", resourceCulture);
            }
        }
        internal static string Theprofile0hasnotavalidtypeorcannotbeloadedP {
            get {
                return ResourceManager.GetString("Theprofile0hasnotavalidtypeorcannotbeloadedP", resourceCulture);
            }
        }
        internal static string Theprofile0hasnotthecorrecttypeP {
            get {
                return ResourceManager.GetString("Theprofile0hasnotthecorrecttypeP", resourceCulture);
            }
        }
        internal static string Thetype0isnotavalidprofileP {
            get {
                return ResourceManager.GetString("Thetype0isnotavalidprofileP", resourceCulture);
            }
        }
        internal static string ThisEvaluationVersionIsLimitedTo0Records {
            get {
                return ResourceManager.GetString("ThisEvaluationVersionIsLimitedTo0Records", resourceCulture);
            }
        }
        internal static string Transfer {
            get {
                return ResourceManager.GetString("Transfer", resourceCulture);
            }
        }
        internal static string UnabletocheckifrecordexistsP {
            get {
                return ResourceManager.GetString("UnabletocheckifrecordexistsP", resourceCulture);
            }
        }
        internal static string UnableToCreateFolder {
            get {
                return ResourceManager.GetString("UnableToCreateFolder", resourceCulture);
            }
        }
        internal static string UnableToCreateNewTable {
            get {
                return ResourceManager.GetString("UnableToCreateNewTable", resourceCulture);
            }
        }
        internal static string UnableToDeleteBookmarkFile {
            get {
                return ResourceManager.GetString("UnableToDeleteBookmarkFile", resourceCulture);
            }
        }
        internal static string UnableToDeleteBookmarkFolder {
            get {
                return ResourceManager.GetString("UnableToDeleteBookmarkFolder", resourceCulture);
            }
        }
        internal static string UnableToDeleteOldestRecentBookmark {
            get {
                return ResourceManager.GetString("UnableToDeleteOldestRecentBookmark", resourceCulture);
            }
        }
        internal static string UnableToDeleteOldestRecentProfile {
            get {
                return ResourceManager.GetString("UnableToDeleteOldestRecentProfile", resourceCulture);
            }
        }
        internal static string UnableToFindTheRootNodeConfig {
            get {
                return ResourceManager.GetString("UnableToFindTheRootNodeConfig", resourceCulture);
            }
        }
        internal static string UnableToInitiateBookmarks {
            get {
                return ResourceManager.GetString("UnableToInitiateBookmarks", resourceCulture);
            }
        }
        internal static string UnabletoinsertrecordP {
            get {
                return ResourceManager.GetString("UnabletoinsertrecordP", resourceCulture);
            }
        }
        internal static string UnableToLoadBookmarkFromFile {
            get {
                return ResourceManager.GetString("UnableToLoadBookmarkFromFile", resourceCulture);
            }
        }
        internal static string UnableToLoadBookmarkFromFile0 {
            get {
                return ResourceManager.GetString("UnableToLoadBookmarkFromFile0", resourceCulture);
            }
        }
        internal static string UnabletoloadcopyprofileP {
            get {
                return ResourceManager.GetString("UnabletoloadcopyprofileP", resourceCulture);
            }
        }
        internal static string UnabletoloaddataconnectionP {
            get {
                return ResourceManager.GetString("UnabletoloaddataconnectionP", resourceCulture);
            }
        }
        internal static string UnabletoloadfieldmappingP {
            get {
                return ResourceManager.GetString("UnabletoloadfieldmappingP", resourceCulture);
            }
        }
        internal static string UnableToLoadProfileFromFile0 {
            get {
                return ResourceManager.GetString("UnableToLoadProfileFromFile0", resourceCulture);
            }
        }
        internal static string UnabletoloadtablemappingP {
            get {
                return ResourceManager.GetString("UnabletoloadtablemappingP", resourceCulture);
            }
        }
        internal static string Unabletoloadthecopymode0 {
            get {
                return ResourceManager.GetString("Unabletoloadthecopymode0", resourceCulture);
            }
        }
        internal static string UnabletoloadtheLocalDataStoreModulewhichisimportantforexportingdataPErrorsmayoccurP {
            get {
                return ResourceManager.GetString("UnabletoloadtheLocalDataStoreModulewhichisimportantforexportingdataPErrorsmayoccurP", resourceCulture);
            }
        }
        internal static string Unabletosavecopymode0 {
            get {
                return ResourceManager.GetString("Unabletosavecopymode0", resourceCulture);
            }
        }
        internal static string UnabletosavecopyprofileP {
            get {
                return ResourceManager.GetString("UnabletosavecopyprofileP", resourceCulture);
            }
        }
        internal static string UnabletosavedataconnectionP {
            get {
                return ResourceManager.GetString("UnabletosavedataconnectionP", resourceCulture);
            }
        }
        internal static string UnabletosavefieldmappingP {
            get {
                return ResourceManager.GetString("UnabletosavefieldmappingP", resourceCulture);
            }
        }
        internal static string UnabletosavetablemappingP {
            get {
                return ResourceManager.GetString("UnabletosavetablemappingP", resourceCulture);
            }
        }
        internal static string UnabletoupdaterecordP {
            get {
                return ResourceManager.GetString("UnabletoupdaterecordP", resourceCulture);
            }
        }
        internal static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        internal static string Updateexisting {
            get {
                return ResourceManager.GetString("Updateexisting", resourceCulture);
            }
        }
        internal static string YoucantremoveallstringmappingsP {
            get {
                return ResourceManager.GetString("YoucantremoveallstringmappingsP", resourceCulture);
            }
        }
    }
}
