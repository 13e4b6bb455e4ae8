/*
 * Holds one column mapping of a data profile: a destination field name, flags for comparison and
 * primary-key use, and a source object that describes where the value comes from. Each source kind
 * derives from SourceObject and brings its own XML load, save and clone logic, so FieldMapping
 * only picks the concrete class from a saved type name and hands the rest to it. Saving writes the
 * class name under type, the source under an element named A and the destination under B. Loading
 * reads the type first, builds the matching class, then lets it read A. ReplacementSource and
 * MergeSource keep ordered lists of parts that are enumerated and replaced as a whole.
 */
using System;
using zenmeVel.CommonUtils.Interfaces;
using System.Xml;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.Logging;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using zenmeVel.CommonUtils.Utilities;
using System.Collections;
using zenmeVel.dbEngine.Properties;

namespace zenmeVel.dbEngine.Profiles
{
    /// <summary>
    /// Represents the actions for a mapping of one Field to another
    /// </summary>
    public class FieldMapping : IProfile
    {
        #region SourceModes

        /// <summary>
        /// Source Modes for one field
        /// </summary>
        public enum SourceModes
        {
            /// <summary>
            /// Nothing
            /// </summary>
            None,
            /// <summary>
            /// One field
            /// </summary>
            Field,
            /// <summary>
            /// One static value
            /// </summary>
            Value,
            /// <summary>
            /// SQL-Script to query
            /// </summary>
            SQL,
            /// <summary>
            /// A VB.NET script to evaluate as the src of the field
            /// </summary>
            Script,
            /// <summary>
            /// Replaces values from a source field with other values
            /// </summary>
            Replacement,
            /// <summary>
            /// Merges multiple Textfragments and Fields together
            /// </summary>
            Merge,
            /// <summary>
            /// Splits one field up and uses the parts as sources
            /// </summary>
            Split

        }

        #endregion

        #region SourceObject

        /// <summary>
        /// An abstract Source
        /// </summary>
        public abstract class SourceObject : ICloneable, IXMLStoreable
        {
            /// <summary>
            /// Stays at its default None unless a constructor sets it; NoSource, FieldSource,
            /// SQLSource, ValueSource, ScriptSource, ReplacementSource, MergeSource and SplitSource
            /// each set their matching mode. The Clone overrides rebuild it through the constructor
            /// instead of copying it, so a mode changed through the SourceMode setter is not
            /// carried into a clone.
            /// </summary>
            protected SourceModes sourceMode;
            /// <summary>
            /// Clone
            /// </summary>
            public abstract object Clone();
            /// <summary>
            /// Loads a object specific xml node
            /// </summary>
            public abstract void LoadXML(System.Xml.XmlElement element);
            /// <summary>
            /// Saves the object to xml node in it's actual state
            /// </summary>
            public abstract void SaveXML(XmlElement element);

            /// <summary>
            /// The current source mode
            /// </summary>
            public SourceModes SourceMode
            {
                get
                {
                    return sourceMode;
                }
                // No check ties the value to the concrete class, and FieldMapping.SaveXML records
                // the class name, not this mode, so a changed mode is not saved.
                set
                {
                    sourceMode = value;
                }
            }

            protected SourceObject()
            {

            }

        }

        #endregion

        #region NoSource

        /// <summary>
        /// No source defined yet
        /// </summary>
        public class NoSource : SourceObject
        {

            /// <summary>
            /// FieldMapping's constructor uses this as the initial source, so a new mapping does
            /// not start with a null source.
            /// </summary>
            public NoSource()
            {
                sourceMode = SourceModes.None;
            }

            /// <summary>
            /// Reads nothing, so the A element of a NoSource mapping carries no data and loading it
            /// changes nothing.
            /// </summary>
            public override void LoadXML(System.Xml.XmlElement element)
            {
                
            }

            /// <summary>
            /// Writes nothing; FieldMapping.SaveXML still appends an empty A element, and the type
            /// element alone is enough for LoadXML to recreate the NoSource.
            /// </summary>
            public override void SaveXML(System.Xml.XmlElement element)
            {
                
            }

            public override object Clone()
            {
                return new NoSource();
            }
        }

        #endregion NoSource

        #region FieldSource

        /// <summary>
        /// A mapping source from one field
        /// </summary>
        public class FieldSource : SourceObject
        {
            /// <summary>
            /// Name of the field the value is copied from; null until it is set by the constructor,
            /// the property or LoadXML.
            /// </summary>
            private string field;

            public FieldSource()
            {
                sourceMode = SourceModes.Field;
            }

            public FieldSource(string field)
            {
                sourceMode = SourceModes.Field;
                this.field = field;
            }

            /// <summary>
            /// The field to be sourced
            /// </summary>
            public string Field
            {
                get
                {
                    return field;
                }
                set
                {
                    field = value;
                }
            }

            /// <summary>
            /// An element with empty text leaves the current field name in place rather than
            /// clearing it; on a fresh instance that name is null.
            /// </summary>
            public override void  LoadXML(System.Xml.XmlElement element)
            {
                if (element == null || element.InnerText == null || element.InnerText == "")
                {
                    return;
                }

                field = element.InnerText;
            }

            /// <summary>
            /// A null or empty field name leaves the element without text; reading that element
            /// back hits the empty-text check in LoadXML, so the field stays null after a round
            /// trip.
            /// </summary>
            public override void  SaveXML(System.Xml.XmlElement element)
            {
                if (element == null)
                {
                    return;
                }

                if (field == null || field == "")
                {
                    return;
                }

               element.InnerText = field;
            }

            /// <summary>
            /// Returns the bare field name, which can be null.
            /// </summary>
            public override string ToString()
            {
                return field;
            }

            /// <summary>
            /// Strings are immutable, so sharing the reference gives the clone an independent
            /// value.
            /// </summary>
            public override object Clone()
            {
                FieldSource clone = new FieldSource();

                if (field != null)
                {
                    clone.field = field;
                }

                return clone;
            }
        }
        #endregion

        #region SQLSource

        /// <summary>
        /// A source by query of sql against a database
        /// Only the first value of the first field will be copied
        /// Database sources are A and B
        /// </summary>
        public class SQLSource : SourceObject
        {
            /// <summary>
            /// How in case of sql error should be proceeded
            /// </summary>
            public enum CaseOfError
            {
                /// <summary>
                /// The field will be set to null explicitly 
                /// </summary>
                ReturnNULL,
                /// <summary>
                /// A value for a error case will be returned, e.g. XXXXX
                /// </summary>
                ReturnValue,
                /// <summary>
                /// An exception will be thrown
                /// </summary>
                ReturnError
            }

            private string sql;
            /// <summary>
            /// Defaults to ReturnValue; LoadXML changes it only when a caseOfError child element
            /// parses as a CaseOfError value.
            /// </summary>
            private CaseOfError caseOfErrorHandling = CaseOfError.ReturnValue;

            /// <summary>
            /// These initial values are what a loaded object keeps when the matching XML attribute
            /// is missing or is not a boolean.
            /// </summary>
            private bool targetIsDestination = true;
            /// <summary>
            /// The four booleans are saved as attributes, while the three strings and the error
            /// handling are saved as child elements.
            /// </summary>
            private bool checkEveryTime = true;
            private bool logWarningInCaseOfError = true;
            /// <summary>
            /// Empty by default and saved as its own child element even when empty.
            /// </summary>
            private string returnValueText = "";
            private bool replaceNull = false;
            private string replaceNullValue = "";

            public SQLSource()
            {
                sourceMode = SourceModes.SQL;
            }

            /// <summary>
            /// The sql that will be queried
            /// </summary>
            public string SQL
            {
                get
                {
                    return sql;
                }
                set
                {
                    sql = value;
                }
            }

            /// <summary>
            /// True means that the table that will be matched against will be the destination table (To the right in the gui -->)
            /// </summary>
            public bool TargetIsDestination
            {
                get
                {
                    return targetIsDestination;
                }
                set
                {
                    targetIsDestination = value;
                }
            }

            /// <summary>
            /// True means that a set of multiple resultsets will check every record
            /// </summary>
            public bool CheckEveryTime
            {
                get
                {
                    return checkEveryTime;
                }
                set
                {
                    checkEveryTime = value;
                }
            }

            /// <summary>
            /// If true a warning will be logged
            /// </summary>
            public bool LogWarningInCaseOfError
            {
                get
                {
                    return logWarningInCaseOfError;
                }
                set
                {
                    logWarningInCaseOfError = value;
                }
            }

            /// <summary>
            /// String to return in case of Error
            /// (only if error set to ReturnValue)
            /// </summary>
            public string ReturnValueText
            {
                get
                {
                    return returnValueText;
                }
                set
                {
                    returnValueText = value;
                }
            }


            /// <summary>
            /// Replace null occurencies
            /// </summary>
            public bool ReplaceNull
            {
                get
                {
                    return replaceNull;
                }
                set
                {
                    replaceNull = value;
                }
            }

            /// <summary>
            /// String used to replace null occurencies
            /// </summary>
            public string ReplaceNullValue
            {
                get
                {
                    return replaceNullValue;
                }
                set
                {
                    replaceNullValue = value;
                }
            }

            /// <summary>
            /// Behavior in case of Error
            /// </summary>
            public CaseOfError CaseOfErrorHandling
            {
                get
                {
                    return caseOfErrorHandling;
                }
                set
                {
                    caseOfErrorHandling = value;
                }
            }

            /// <summary>
            /// Returns the query text, which is null until set.
            /// </summary>
            public override string ToString()
            {
               return sql;
            }

            /// <summary>
            /// Each setting is read on its own. A missing child element keeps the current value. A
            /// missing or non-boolean attribute makes Convert.ToBoolean throw, and the empty catch
            /// absorbs that, so the default survives. For example, an element with only a script
            /// child and checkEveryTime set to False yields that SQL and checkEveryTime false, with
            /// every other field at its constructor default.
            /// </summary>
            public override void  LoadXML(System.Xml.XmlElement element)
            {
                if (element == null)
                {
                    return;
                }

                // The query text lives in a child named script, the name SaveXML writes.
                XmlNode scr = element.SelectSingleNode("script");
                if (scr is XmlElement)
                {
                    this.sql = scr.InnerText;
                }

                XmlNode rvt = element.SelectSingleNode("returnValueText");
                if (rvt is XmlElement)
                {
                    returnValueText = rvt.InnerText;
                }

                XmlNode rvn = element.SelectSingleNode("replaceNullValue");
                if (rvn is XmlElement)
                {
                    replaceNullValue = rvn.InnerText;
                }

                try
                {
                    // GetAttribute returns an empty string for a missing attribute, which
                    // Convert.ToBoolean rejects. The text True or False is accepted in any letter
                    // case, so values written by bool.ToString load back.
                    checkEveryTime = Convert.ToBoolean(element.GetAttribute("checkEveryTime"));
                }
                catch
                { }

                try
                {
                    targetIsDestination = Convert.ToBoolean(element.GetAttribute("targetIsDestination"));
                }
                catch
                { }

                try
                {
                    replaceNull = Convert.ToBoolean(element.GetAttribute("replaceNull"));
                }
                catch
                { }

              

                try
                {
                    logWarningInCaseOfError = Convert.ToBoolean(element.GetAttribute("logWarningInCaseOfError"));
                }
                catch
                { }

                // The enum is stored by name, for example ReturnNULL. Enum.Parse here is
                // case-sensitive and also accepts a numeric string such as 2, which gives
                // ReturnError. Text that fails to parse is ignored, and the current handling
                // stays.
                XmlNode node = element.SelectSingleNode("caseOfError");
                if (node is XmlElement)
                {
                    try
                    {
                        caseOfErrorHandling = (CaseOfError) Enum.Parse(typeof(CaseOfError), node.InnerText);
                    }
                    catch
                    { }
                }
            }

            /// <summary>
            /// Appends the script, returnValueText and replaceNullValue children, then sets four
            /// boolean attributes and appends caseOfError, so it expects an empty element. LoadXML
            /// reads only the first child of each name.
            /// </summary>
            public override void SaveXML(System.Xml.XmlElement element)
            {
                if (element == null)
                {
                    return;
                }

                // New elements are created through the target's owner document so that they can be
                // appended to it.
                XmlElement sqlElement = element.OwnerDocument.CreateElement("script");
                sqlElement.InnerText = this.sql;
                element.AppendChild(sqlElement);


                XmlElement returnValueTextElement = element.OwnerDocument.CreateElement("returnValueText");
                returnValueTextElement.InnerText = this.returnValueText;
                element.AppendChild(returnValueTextElement);

                XmlElement replaceNullValueElement = element.OwnerDocument.CreateElement("replaceNullValue");
                replaceNullValueElement.InnerText = this.replaceNullValue;
                element.AppendChild(replaceNullValueElement);

 
                // bool.ToString writes True or False, which Convert.ToBoolean in LoadXML reads
                // back.
                element.SetAttribute("checkEveryTime", checkEveryTime.ToString());
                element.SetAttribute("targetIsDestination", targetIsDestination.ToString());
                element.SetAttribute("logWarningInCaseOfError", logWarningInCaseOfError.ToString());
                element.SetAttribute("replaceNull", replaceNull.ToString());
              

                XmlElement errorElement = element.OwnerDocument.CreateElement("caseOfError");
                errorElement.InnerText = caseOfErrorHandling.ToString();
                element.AppendChild(errorElement);                
            }

            /// <summary>
            /// Copies all eight settings field by field; they are strings, booleans and an enum, so
            /// the clone does not depend on the original.
            /// </summary>
            public override object Clone()
            {
                SQLSource clone = new SQLSource();
                clone.sql = sql;
                clone.checkEveryTime = checkEveryTime;
                clone.targetIsDestination = targetIsDestination;
                clone.caseOfErrorHandling = caseOfErrorHandling;
                clone.logWarningInCaseOfError = logWarningInCaseOfError;
                clone.returnValueText = returnValueText;
                clone.replaceNull = replaceNull;
                clone.replaceNullValue = replaceNullValue;
              
                return clone;
            }
        }

        #endregion

        #region ValueSource

        /// <summary>
        /// A field gets a constant value
        /// </summary>
        public class ValueSource : SourceObject
        {
            /// <summary>
            /// The constant text to use; null until set.
            /// </summary>
            private string val;

            public ValueSource()
            {
                sourceMode = SourceModes.Value;
            }

            public string Value
            {
                get
                {
                    return val;
                }
                set
                {
                    val = value;
                }
            }

            /// <summary>
            /// Unlike FieldSource.LoadXML, empty text is accepted, so a saved empty constant loads
            /// back as an empty string.
            /// </summary>
            public override void  LoadXML(System.Xml.XmlElement element)
            {
                if (element == null || element.InnerText == null)
                {
                    return;
                }

                val = element.InnerText;
            }

            /// <summary>
            /// Setting InnerText replaces any existing children of the element with the constant as
            /// a single text node.
            /// </summary>
            public override void  SaveXML(System.Xml.XmlElement element)
            {
                if (element == null)
                {
                    return;
                }

                element.InnerText = val;
            }

            public override string ToString()
            {
                return val;
            }

            public override object Clone()
            {
                ValueSource clone = new ValueSource();
                clone.val = val;
                return clone;
            }
        }
        #endregion ValueSource

        #region ScriptSource

        /// <summary>
        /// A field gets his source by a vb.net script
        /// </summary>
        public class ScriptSource : SourceObject
        {
            /// <summary>
            /// The script text kept verbatim; this class only stores and serializes it.
            /// </summary>
            private string script;

            public ScriptSource()
            {
                sourceMode = SourceModes.Script;
            }

            public string Source
            {
                get
                {
                    return script;
                }
                set
                {
                    script = value;
                }
            }

            /// <summary>
            /// Takes the element's whole text, including an empty one, so a saved empty script
            /// loads back as an empty string.
            /// </summary>
            public override void  LoadXML(System.Xml.XmlElement element)
            {
                if (element == null)
                {
                    return;
                }

                script = element.InnerText;
            }

            public override string ToString()
            {
                return script;
            }

            public override void  SaveXML(System.Xml.XmlElement element)
            {
                if (element == null)
                {
                    return;
                }
                
                element.InnerText = script;
            }

            /// <summary>
            /// The script string is shared, which is enough because strings cannot change.
            /// </summary>
            public override object Clone()
            {
                ScriptSource clone = new ScriptSource();
                clone.script = script;
                return clone;
            }
        }
        #endregion ScriptSource

        #region ReplacementSourcce

        /// <summary>
        /// Sources the destrination field by doing value replacements.
        /// </summary>
        public class ReplacementSource : SourceObject, IEnumerable
        {
            #region Operators

            public enum SourceTypes
            {
                /// <summary>
                /// Field contains only characters
                /// </summary>
                Text = 0,
                /// <summary>
                /// Field contains only numbers 
                /// </summary>
                Number = 1,
                /// <summary>
                /// Field contains a date or time
                /// </summary>
                DateTime = 2,
                /// <summary>
                /// ReturnOperatorsForSourceType pairs Intervall with the single Intervall operator
                /// and Null with IsNull and IsNotNull.
                /// </summary>
                Intervall = 3,
                Null = 4

            }


            /// <summary>
            /// Comparison Operators
            /// </summary>
            public enum Operators
            {
                /// <summary>
                /// Equal ignoring case?
                /// </summary>
                Equal = 0,
                /// <summary>
                /// Not equal ignoring case?
                /// </summary>
                Unequal = 1,
                /// <summary>
                /// Greater than for strings, doubles and datetime
                /// </summary>
                Greater = 2,
                /// <summary>
                /// Lesser than for strings, doubles and datetime
                /// </summary>
                Lesser = 3,
                /// <summary>
                /// Greater or Equal than for strings, doubles and datetime
                /// </summary>
                GreaterEqual = 4,
                /// <summary>
                /// Lesser or Equal than for strings, doubles and datetime
                /// </summary>
                LesserEqual = 5,
                /// <summary>
                /// Contains or not Contains
                /// </summary>
                Contains = 6,
                /// <summary>
                /// Starts with or Doesn't Start with 
                /// </summary>
                Starts = 7,
                /// <summary>
                /// Ends with or Doesn't End with
                /// </summary>
                Ends = 8,
                /// <summary>
                /// Doubleintervall
                /// </summary>
                Intervall = 9,
                /// <summary>
                /// Does the Regex match
                /// </summary>
                Regex = 10,
                /// <summary>
                /// Is Null
                /// </summary>
                IsNull = 11,
                /// <summary>
                /// Is not null
                /// </summary>
                IsNotNull = 12
            }

            #endregion

            /// <summary>
            /// LoadXML overwrites all three settings from child elements, so these defaults matter
            /// only for new objects.
            /// </summary>
            private bool caseSensitive = false;
            private string sourceField = "";
            private bool sourceFieldAsDefault = true;
            /// <summary>
            /// Ordered list of rules; LoadXML and SaveXML keep document order, and enumeration
            /// yields the same order.
            /// </summary>
            private List<SingleReplacement> replacements = new List<SingleReplacement>();

            public ReplacementSource()
            {
                sourceMode = SourceModes.Replacement;
            }

            /// <summary>
            /// Which Field do we use to replace
            /// </summary>
            public string SourceField
            {
                get
                {
                    return sourceField;
                }
                set
                {
                    sourceField = value;
                }
            }

            /// <summary>
            /// Case sensitive comparison
            /// </summary>
            public bool CaseSensitive
            {
                get
                {
                    return caseSensitive;
                }
                set
                {
                    caseSensitive = value;
                }
            }

            /// <summary>
            /// If no replacement triggered return the SourceField?
            /// </summary>
            public bool SourceFieldAsDefault
            {
                get
                {
                    return sourceFieldAsDefault;
                }
                set
                {
                    sourceFieldAsDefault = value;
                }
            }

            /// <summary>
            /// For example, three rules give 3 followed by the ReplacementsDefined resource text;
            /// with no rules the result is an empty string.
            /// </summary>
            public override string ToString()
            {
                if(replacements.Count > 0)
                {
                    return replacements.Count.ToString() + Resources.ReplacementsDefined;
                }
                return "";
            } 

            /// <summary>
            /// Returns a array of the valid operators for a sourcetype
            /// </summary>
            public static Operators[] ReturnOperatorsForSourceType(SourceTypes source)
            {
                // Each call returns a new array, so callers may change it freely. The first entry
                // is the fallback operator that SingleReplacement's value setters choose: Equal
                // for Text, Number and DateTime, Intervall for Intervall and IsNull for Null.
                // Number and DateTime allow the same six comparisons, and Regex appears only for
                // Text.
                switch(source)
                {
                    case SourceTypes.Text:
                        return new Operators[] {  Operators.Equal, Operators.Unequal, Operators.Contains, Operators.Starts, Operators.Ends, Operators.Regex };
                    case SourceTypes.Number:
                        return new Operators[] {  Operators.Equal, Operators.Unequal, Operators.Greater, Operators.Lesser, Operators.GreaterEqual, Operators.LesserEqual };
                    case SourceTypes.DateTime:
                        return new Operators[] { Operators.Equal, Operators.Unequal, Operators.Greater, Operators.Lesser, Operators.GreaterEqual, Operators.LesserEqual };
                    case SourceTypes.Intervall:
                        return new Operators[] { Operators.Intervall }; 
                    case SourceTypes.Null:
                        return new Operators[] { Operators.IsNull, Operators.IsNotNull};
                    // Reached only by a value cast from an integer outside 0 to 4, because all
                    // five named types have a case.
                    default:
                        throw new ArgumentException();
                }
            }

    
            /// <summary>
            /// Reads source, caseSensitive and sourceFieldAsDefault as child elements and compares
            /// the two flags with Boolean.TrueString. Only the exact text True sets a flag; true in
            /// lower case, or any other text, reads as false. The rules are then rebuilt from
            /// replacements/replacement in document order.
            /// </summary>
            public override void  LoadXML(System.Xml.XmlElement element)
            {
                if (element == null)
                {
                    return;
                }

                XmlNode sf = element.SelectSingleNode("source");
                sourceField = sf.InnerText;

                XmlNode cs = element.SelectSingleNode("caseSensitive");
                caseSensitive = cs.InnerText == Boolean.TrueString;

                XmlNode sfd = element.SelectSingleNode("sourceFieldAsDefault");
                sourceFieldAsDefault = sfd.InnerText == Boolean.TrueString;

                // Cleared before loading, so repeated loads replace the rules instead of appending
                // to them.
                replacements.Clear();
                //load all single replacements
                XmlNodeList replacementNodes = element.SelectNodes("replacements/replacement");
                foreach(XmlNode node in replacementNodes)
                {
                    // A rule whose element lacks any of the eight expected children, or whose
                    // values fail to parse, is still added with its defaults, because
                    // SingleReplacement.LoadXML returns early or logs instead of throwing.
                    SingleReplacement repl = new SingleReplacement();
                    repl.LoadXML((XmlElement)node);
                    this.replacements.Add(repl);
                }

                
            }

            /// <summary>
            /// Writes the three settings as child elements and all rules under one replacements
            /// element, one replacement child each, in list order. This is the layout LoadXML reads
            /// back.
            /// </summary>
            public override void  SaveXML(System.Xml.XmlElement element)
            {
                if (element == null)
                {
                    return;
                }

                XmlElement sfElement = element.OwnerDocument.CreateElement("source");
                sfElement.InnerText = sourceField;
                element.AppendChild(sfElement);

                XmlElement csElement = element.OwnerDocument.CreateElement("caseSensitive");
                csElement.InnerText = caseSensitive.ToString();
                element.AppendChild(csElement);

                XmlElement sfdElement = element.OwnerDocument.CreateElement("sourceFieldAsDefault");
                sfdElement.InnerText = sourceFieldAsDefault.ToString();
                element.AppendChild(sfdElement);

                XmlElement replacementsElement = element.OwnerDocument.CreateElement("replacements");
                foreach(SingleReplacement replacement in replacements)
                {
                    XmlElement r = element.OwnerDocument.CreateElement("replacement");
                    replacement.SaveXML(r);
                    replacementsElement.AppendChild(r);
                }

                element.AppendChild(replacementsElement);
            }

            /// <summary>
            /// Each rule is cloned through SingleReplacement.Clone, so editing a rule in the clone
            /// leaves the original's rules untouched.
            /// </summary>
            public override object Clone()
            {
                ReplacementSource clone = new ReplacementSource();

                foreach(SingleReplacement r in replacements)
                {
                    clone.replacements.Add((SingleReplacement)r.Clone());
                }

                clone.sourceField = sourceField;
                clone.caseSensitive = caseSensitive;
                clone.sourceFieldAsDefault = sourceFieldAsDefault;
                
                return clone;
            }

            /// <summary>
            /// Replaces all Replacements with the new set
            /// </summary>
            /// <param name="newReplacements"></param>
            public void ReplaceAllReplacements(ReadOnlyCollection<FieldMapping.ReplacementSource.SingleReplacement> newReplacements)
            {
                // Stores the given rule objects themselves, not copies, so later edits through the
                // caller's references show up here. Clearing first means an empty collection
                // leaves no rules.
                replacements.Clear();
                foreach(SingleReplacement sRepla in newReplacements)
                {
                    replacements.Add(sRepla);
                }
            }

            #region IEnumerable Members

            /// <summary>
            /// Yields the rules in list order. The list enumerator throws if the list changes
            /// during enumeration, for example through ReplaceAllReplacements or LoadXML.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return replacements.GetEnumerator();
            }

            #endregion

            #region SingleReplacement

            /// <summary>
            /// The Specific Replacement
            /// </summary>
            public class SingleReplacement : SourceObject
            {
                //Source types
                private SourceTypes sourceType;
                /// <summary>
                /// Only the value that matches sourceType is compared, but all four are kept and
                /// saved, so switching the type does not lose the others.
                /// </summary>
                private string text = "";
                private decimal number = 0;
                /// <summary>
                /// Created with 0 and 1. LoadXML and Clone set First and Second on this field
                /// rather than assigning a new pair.
                /// </summary>
                private Pair<decimal> interval = new Pair<decimal>(0, 1);
                /// <summary>
                /// Defaults to the moment of construction rather than a fixed date, and it is saved
                /// even when the rule is not a DateTime rule.
                /// </summary>
                private DateTime datetime = DateTime.Now;

                //the operator
                private Operators op;

                //replacement
                private string destination = "";

                /// <summary>
                /// Leaves sourceType at Text and the operator at Equal, the first members of their
                /// enums.
                /// </summary>
                public SingleReplacement()
                {
                }

                #region access methods
                
                /// <summary>
                /// Read-only: the type changes only through the Text, Number, Interval and DateTime
                /// setters, SetNull and LoadXML.
                /// </summary>
                public SourceTypes SourceType
                {
                    get
                    {
                        return sourceType;
                    }
                }

                /// <summary>
                /// Text value to compare
                /// </summary>
                public string Text
                {
                    get
                    {
                        return text;
                    }
                    // Assigning text switches the rule to a Text comparison. If the current
                    // operator is not among Text's operators, it falls back to Equal; for example,
                    // Greater becomes Equal while Contains is kept.
                    set
                    {
                        text = value;
                        //set the type to string
                        sourceType = SourceTypes.Text;

                        //check if the current operator is still valid
                        if(!CheckIfOperatorValid(sourceType, op))
                        {
                            op = Profiles.FieldMapping.ReplacementSource.ReturnOperatorsForSourceType(sourceType)[0];
                        }
                    }
                }

                /// <summary>
                /// Numeric Value to comapre
                /// </summary>
                public decimal Number
                {
                    get
                    {
                        return number;
                    }
                    // Same pattern for numbers: with operator Contains, setting Number to 5 makes
                    // the type Number and the operator Equal, while Greater would be kept.
                    set
                    {
                        number = value;
                        //set the type to number
                        sourceType = SourceTypes.Number;

                        //check if the current operator is still valid
                        if(!CheckIfOperatorValid(sourceType, op))
                        {
                            op = Profiles.FieldMapping.ReplacementSource.ReturnOperatorsForSourceType(sourceType)[0];
                        }
                    }
                }

                /// <summary>
                /// Sets the value of the SourceType to Null
                /// </summary>
                public void SetNull()
                {
                    // Changes only the type and leaves the operator as it was, unlike the value
                    // setters, which reset an operator that does not fit the new type.
                    sourceType = SourceTypes.Null;
                }

                /// <summary>
                /// Nummeric Intervall value
                /// </summary>
                public Pair<decimal> Interval
                {
                    get
                    {
                        return interval;
                    }
                    // Any operator other than Intervall is replaced by Intervall, the only
                    // operator listed for that type. The pair is stored as given.
                    set
                    {
                        interval = value;
                        //set the type to interval
                        sourceType = SourceTypes.Intervall;

                        //check if the current operator is still valid
                        if(!CheckIfOperatorValid(sourceType, op))
                        {
                            op = Profiles.FieldMapping.ReplacementSource.ReturnOperatorsForSourceType(sourceType)[0];
                        }
                    }
                }


                /// <summary>
                /// Date Value
                /// </summary>
                public DateTime DateTime
                {
                    get
                    {
                        return datetime;
                    }
                    // A Text-only operator such as Starts or Regex falls back to Equal here, while
                    // the six comparison operators are kept.
                    set
                    {
                        datetime = value;
                        //set the type to datetime
                        sourceType = SourceTypes.DateTime;

                        //check if the current operator is still valid
                        if(!CheckIfOperatorValid(sourceType, op))
                        {
                            op = Profiles.FieldMapping.ReplacementSource.ReturnOperatorsForSourceType(sourceType)[0];
                        }
                    }
                }


                /// <summary>
                /// The Destinationvalue when there is a match
                /// </summary>
                public string Destination
                {
                    get
                    {
                        return destination;
                    }
                    set
                    {
                        destination = value;
                    }
                }

                /// <summary>
                /// The Operator to use for comparision
                /// </summary>
                public Operators Operator
                {
                    get
                    {
                        return op;
                    }
                    // Accepts any operator without checking it against SourceType; only the value
                    // setters enforce the pairing.
                    set
                    {
                        op = value;
                    }
                }


                /// <summary>
                /// Looks the operator up in the list for the given type. The loop variable hides
                /// the op field, so each list entry is compared with checkOp. A type outside the
                /// five named ones throws ArgumentException from ReturnOperatorsForSourceType.
                /// </summary>
                private bool CheckIfOperatorValid(SourceTypes type, Operators checkOp)
                {
                    foreach(Operators op in Profiles.FieldMapping.ReplacementSource.ReturnOperatorsForSourceType(type))
                    {
                        if(op == checkOp)
                        {
                            return true;
                        }
                    }
                    return false;
                }

              
                #endregion

                /// <summary>
                /// Requires all eight child elements; if any one is missing, the rule is left
                /// exactly as it was.
                /// </summary>
                public override void LoadXML(XmlElement element)
                {
                    if(element ==  null)
                    {
                        return;
                    }

                    XmlNode st = element.SelectSingleNode("sourceType");
                    XmlNode t = element.SelectSingleNode("text");
                    XmlNode n = element.SelectSingleNode("number");
                    XmlNode iF = element.SelectSingleNode("intervalFirst");
                    XmlNode iS = element.SelectSingleNode("intervalSecond");
                    XmlNode d = element.SelectSingleNode("datetime");
                    XmlNode o = element.SelectSingleNode("operator");
                    XmlNode dest = element.SelectSingleNode("destination");

                    if(st == null || t == null || n == null || iF == null || d == null || o == null || dest == null || iS == null)
                    {
                        return;
                    }

                    // All values are parsed first and assigned only when every one succeeds, so a
                    // parse failure leaves the whole replacement as it was and is logged.
                    try
                    {                
                        // Numbers and dates are parsed with the current culture, matching the
                        // culture-dependent ToString calls in SaveXML, so the values stay intact
                        // when saving and loading run under the same culture.
                        SourceTypes loadedType = (SourceTypes)Enum.Parse(typeof(SourceTypes), st.InnerText);
                        decimal loadedNumber = Convert.ToDecimal(n.InnerText);
                        decimal loadedFirst = Convert.ToDecimal(iF.InnerText);
                        decimal loadedSecond = Convert.ToDecimal(iS.InnerText);
                        DateTime loadedDate = DateTime.Parse(d.InnerText);
                        // Operator names are matched case-sensitively, as op.ToString writes them
                        // in SaveXML; the loaded operator is not checked against the loaded type.
                        Operators loadedOp = (Operators)Enum.Parse(typeof(Operators), o.InnerText);

                        this.sourceType = loadedType;
                        this.text = t.InnerText;
                        this.number = loadedNumber;
                        this.interval.First = loadedFirst;
                        this.interval.Second = loadedSecond;
                        this.datetime = loadedDate;
                        this.op = loadedOp;
                        this.destination = dest.InnerText;

                    }
                    catch (Exception e)
                    {
                        // Logged through RootLogger at Info level and swallowed, so
                        // ReplacementSource.LoadXML still adds the rule with its previous values.
                        RootLogger.Info(Resources.UnabletoloadfieldmappingP, e);
                    }
                }

                /// <summary>
                /// Writes all eight values whatever the type, under the element names LoadXML
                /// requires; leaving any of them out would make LoadXML skip the whole rule.
                /// </summary>
                public override void SaveXML(XmlElement element)
                {
                    if(element ==  null)
                    {
                        return;
                    }

                    XmlElement st = element.OwnerDocument.CreateElement("sourceType");
                    st.InnerText = this.sourceType.ToString();
                    element.AppendChild(st);
               
                    XmlElement t = element.OwnerDocument.CreateElement("text");
                    t.InnerText = this.text;
                    element.AppendChild(t);

                    XmlElement n = element.OwnerDocument.CreateElement("number");
                    n.InnerText = this.number.ToString();
                    element.AppendChild(n);

                    XmlElement iF = element.OwnerDocument.CreateElement("intervalFirst");
                    iF.InnerText = this.interval.First.ToString();
                    element.AppendChild(iF);
                
                    XmlElement iS = element.OwnerDocument.CreateElement("intervalSecond");
                    iS.InnerText = this.interval.Second.ToString();
                    element.AppendChild(iS);
                
                    XmlElement d = element.OwnerDocument.CreateElement("datetime");
                    // DateTime.ToString uses the current culture's general format, which
                    // DateTime.Parse reads back under the same culture. Parts smaller than a
                    // second are not written.
                    d.InnerText = this.datetime.ToString();
                    element.AppendChild(d);
                
                    XmlElement o = element.OwnerDocument.CreateElement("operator");
                    o.InnerText = op.ToString();
                    element.AppendChild(o);

                    XmlElement dest = element.OwnerDocument.CreateElement("destination");
                    dest.InnerText = this.destination;
                    element.AppendChild(dest);
                }

                /// <summary>
                /// Copies the interval bounds into the clone's own pair instead of handing over the
                /// pair. Decimal and DateTime are value types and copy directly.
                /// </summary>
                public override object  Clone()
                {
                    SingleReplacement clone = new SingleReplacement();
                    clone.sourceType = sourceType;
                    clone.text = text;
                    clone.number = number;
                    clone.interval.First = interval.First;
                    clone.interval.Second = interval.Second;                    
                    clone.datetime = datetime;
                    clone.op = op;
                    clone.destination = destination;
                    
                    return clone;
                }
            }

            #endregion

        }

        #endregion ReplacementSource

        #region MergeSource

        /// <summary>
        /// Holds an ordered list of parts, each a SingleFieldMerge naming a field or a
        /// SingleTextMerge holding literal text, and saves them with a type attribute that tells
        /// the two kinds apart.
        /// </summary>
        public class MergeSource: SourceObject, IEnumerable
        {
            private List<SingleMerge> singleMerges = new List<SingleMerge>();


            public MergeSource()
            {
                sourceMode = SourceModes.Merge;
            }

            #region SingleMerges

            /// <summary>
            /// Empty base that only gives the list a common type; SaveXML and LoadXML distinguish
            /// just the two subclasses below.
            /// </summary>
            public abstract class SingleMerge
            {
                protected SingleMerge()
                {
                }
                
            }

            /// <summary>
            /// Part that names a field; the name is stored without the brackets that ToString adds.
            /// </summary>
            public class SingleFieldMerge : SingleMerge
            {
                private string field;

                public SingleFieldMerge(string field)
                {
                    this.field = field;
                }
              
                public string Field
                {
                    get
                    {
                        return field;
                    }
                    set
                    {
                        field = value;
                    }
                }

                /// <summary>
                /// Brackets mark a field part in displays, so a field called Name shows as [Name],
                /// while text parts show unchanged.
                /// </summary>
                public override string ToString()
                {
                    return "[" + field + "]";
                }
            }

            /// <summary>
            /// Literal text part; ToString returns the text unchanged.
            /// </summary>
            public class SingleTextMerge : SingleMerge
            {
                private string text;

                public SingleTextMerge(string text)
                {
                    this.text = text;
                }

                public string Text
                {
                    get
                    {
                        return text;
                    }
                    set
                    {
                        text = value;
                    }
                }

                public override string ToString()
                {
                    return text;
                }
            }
            #endregion

            /// <summary>
            /// Replaces all Merges with the new set
            /// </summary>
            /// <param name="newMerges"></param>
            public void ReplaceAllMerges(ReadOnlyCollection<FieldMapping.MergeSource.SingleMerge> newMerges)
            {
                // Keeps the given part objects by reference, in the given order; clearing first
                // drops all earlier parts.
                singleMerges.Clear();
                foreach(SingleMerge merge in newMerges)
                {
                    singleMerges.Add(merge);
                }
            }


            /// <summary>
            /// Returns without change when the element has no text at all, which includes a saved
            /// list whose parts are all empty, so the previous parts stay. Otherwise it rebuilds
            /// the list: a type attribute of exactly field makes a field part, and any other value,
            /// or none, makes a text part.
            /// </summary>
            public override void LoadXML(XmlElement element)
            {
                if(element == null || element.InnerText == null || element.InnerText == "")
                {
                    return;
                }

                singleMerges.Clear();

                XmlNodeList nodes = element.SelectNodes("singleMerges/singleMerge");
                foreach(XmlNode node in nodes)
                {
                    if(((XmlElement)node).GetAttribute("type") == "field")
                    {
                        // The element text becomes the field name as is, with no brackets.
                        singleMerges.Add(new SingleFieldMerge(node.InnerText));
                    }
                    else
                    {
                        singleMerges.Add(new SingleTextMerge(node.InnerText));
                    }
  
                }
                
            }

            public override void SaveXML(XmlElement element)
            {
                if(element == null)
                {
                    return;
                }

                // All parts go under one singleMerges element, the path LoadXML selects.
                XmlElement merges = element.OwnerDocument.CreateElement("singleMerges");
                
                foreach(SingleMerge merge in singleMerges)
                {
                    XmlElement m = element.OwnerDocument.CreateElement("singleMerge");
                    // This attribute text must match the field check in LoadXML. Any part that is
                    // not a SingleFieldMerge is saved as text through a cast to SingleTextMerge.
                    m.SetAttribute("type", merge is SingleFieldMerge ? "field" : "text");

                    if(merge is SingleFieldMerge)
                    {
                        m.InnerText = ((SingleFieldMerge)merge).Field;
                    }
                    else
                    {
                        m.InnerText = ((SingleTextMerge)merge).Text;
                    }

                    merges.AppendChild(m);
  
                }
                element.AppendChild(merges);
            }

            /// <summary>
            /// The new list holds the same part objects as the original. Editing a part's Field or
            /// Text through one source shows in the other, while adding or removing parts on one
            /// does not affect the other.
            /// </summary>
            public override object Clone()
            {
                MergeSource clone = new MergeSource();

                foreach(SingleMerge merge in this.singleMerges)
                {
                    clone.singleMerges.Add(merge);
                }

                return clone;
            }

            #region IEnumerable Members

            public IEnumerator GetEnumerator()
            {
                // The list enumerator is boxed into the non-generic IEnumerator; items come out as
                // SingleMerge objects in merge order.
                return ((IEnumerator)this.singleMerges.GetEnumerator());
            }

            #endregion
        }

        #endregion MergeSource

        #region SplitSource

        /// <summary>
        /// Stores the settings for splitting one source field: newline, tab and string switches
        /// plus input and output strings for the standard mode, or a regular expression and an
        /// output template for the other mode. UseStandardSplit chooses which mode applies.
        /// </summary>
        public class SplitSource: SourceObject
        {
            private string sourceField = "";
            /// <summary>
            /// By default only newline splitting is on and the standard mode is selected.
            /// </summary>
            private bool newlineSplit = true;
            private bool tabSplit = false;
            private bool stringSplit = false;
            
            private bool useStandardSplit = true;

            private string stdInputString = "";
            /// <summary>
            /// Composite format template with {0} and {1} placeholders; this class only stores it.
            /// </summary>
            private string stdOutputString = "Country code: {0}, Area Code: {1}";

            /// <summary>
            /// The default pattern has three groups separated by slashes: one or two digits, one or
            /// two digits, then four or two digits. So 5/12/2023 gives groups 5, 12 and 2023, and
            /// 5/12/23 gives 23 as the third group.
            /// </summary>
            private string regexInputString = @"(\d{1,2})/(\d{1,2})/(\d{4}|\d{2})";
            /// <summary>
            /// The labels in the default line up with the regex groups: {0} for the complete match
            /// and {1} to {3} for the three groups.
            /// </summary>
            private string regexOutputString = "Day: {1} Month: {2} Year: {3} - Complete: {0}";

            public SplitSource()
            {
                sourceMode = SourceModes.Split;
            }

            public string SourceField
            {
                get
                {
                    return sourceField;
                }
                set
                {
                    sourceField = value;
                }
            }

      

            public bool NewlineSplit
            {
                get
                {
                    return newlineSplit;
                }
                set
                {
                    newlineSplit = value;
                }
            }

            public bool TabSplit
            {
                get
                {
                    return tabSplit;
                }
                set
                {
                    tabSplit = value;
                }
            }

            public bool StringSplit
            {
                get
                {
                    return stringSplit;
                }
                set
                {
                    stringSplit = value;
                }
            }

            public bool UseStandardSplit
            {
                get
                {
                    return useStandardSplit;
                }
                set
                {
                    useStandardSplit = value;
                }
            }

            public string StdInputString
            {
                get
                {
                    return stdInputString;
                }
                set
                {
                    stdInputString = value;
                }
            }

            public string StdOutputString
            {
                get
                {
                    return stdOutputString;
                }
                set
                {
                    stdOutputString = value;
                }
            }

            public string RegexInputString
            {
                get
                {
                    return regexInputString;
                }
                set
                {
                    regexInputString = value;
                }
            }

            public string RegexOutputString
            {
                get
                {
                    return regexOutputString;
                }
                set
                {
                    regexOutputString = value;
                }
            }

            /// <summary>
            /// Reports only the mode, from resource text, not the field or the patterns.
            /// </summary>
            public override string ToString()
            {
                if(useStandardSplit)
                {
                    return Resources.SplitUsingStringDelimiters;
                }
                else
                {
                    return Resources.SplitUsingRegex;
                }
            }

            /// <summary>
            /// Strings come from child elements and flags from attributes. A missing child keeps
            /// the current string, and a missing or non-boolean attribute throws inside
            /// Convert.ToBoolean and is ignored, keeping the current flag. Loading an empty element
            /// therefore leaves every default in place, including the sample templates.
            /// </summary>
            public override void LoadXML(XmlElement element)
            {
                if(element == null)
                {
                    return;
                }

                XmlNode sf = element.SelectSingleNode("sourceField");
                if(sf is XmlElement)
                {
                    sourceField = sf.InnerText;
                }

                XmlNode stdin = element.SelectSingleNode("stdInputString");
                if(stdin is XmlElement)
                {
                    stdInputString = stdin.InnerText;
                }

                XmlNode stdout = element.SelectSingleNode("stdOutputString");
                if(stdout is XmlElement)
                {
                    stdOutputString = stdout.InnerText;
                }

                XmlNode regexin = element.SelectSingleNode("regexInputString");
                if(regexin is XmlElement)
                {
                    regexInputString = regexin.InnerText;
                }

                XmlNode regexout = element.SelectSingleNode("regexOutputString");
                if(regexout is XmlElement)
                {
                    regexOutputString = regexout.InnerText;
                }


                  try
                    {
                        newlineSplit = Convert.ToBoolean(element.GetAttribute("newlineSplit"));
                    }
                    catch
                    { }

                  try
                  {
                      tabSplit = Convert.ToBoolean(element.GetAttribute("tabSplit"));
                  }
                  catch
                  { }

                  try
                  {
                      stringSplit = Convert.ToBoolean(element.GetAttribute("stringSplit"));
                  }
                  catch
                  { }

                  try
                  {
                      useStandardSplit = Convert.ToBoolean(element.GetAttribute("useStandardSplit"));
                  }
                  catch
                  { }
                
              }

            /// <summary>
            /// Writes the five strings as child elements and the four flags as True or False
            /// attributes, under the same names LoadXML looks for.
            /// </summary>
            public override void SaveXML(XmlElement element)
            {
                if(element == null)
                {
                    return;
                }

                XmlElement sf = element.OwnerDocument.CreateElement("sourceField");
                sf.InnerText = sourceField;
                element.AppendChild(sf);


                XmlElement stdin = element.OwnerDocument.CreateElement("stdInputString");
                stdin.InnerText = stdInputString;
                element.AppendChild(stdin);

                XmlElement stdout = element.OwnerDocument.CreateElement("stdOutputString");
                stdout.InnerText = stdOutputString;
                element.AppendChild(stdout);

                XmlElement regexin = element.OwnerDocument.CreateElement("regexInputString");
                regexin.InnerText = regexInputString;
                element.AppendChild(regexin);

                XmlElement regexout = element.OwnerDocument.CreateElement("regexOutputString");
                regexout.InnerText = regexOutputString;
                element.AppendChild(regexout);

                element.SetAttribute("newlineSplit", newlineSplit.ToString());
                element.SetAttribute("tabSplit", tabSplit.ToString());
                element.SetAttribute("stringSplit", stringSplit.ToString());
                element.SetAttribute("useStandardSplit", useStandardSplit.ToString());
              
            }

            /// <summary>
            /// Copies all nine settings; they are strings and booleans, so the clone does not
            /// depend on the original.
            /// </summary>
            public override object Clone()
            {
                SplitSource clone = new SplitSource();

                clone.sourceField = sourceField;
                clone.useStandardSplit = useStandardSplit;
                clone.newlineSplit = newlineSplit;
                clone.tabSplit = tabSplit;
                clone.stringSplit = stringSplit;
                clone.stdInputString = stdInputString;
                clone.stdOutputString = stdOutputString;
                clone.regexInputString = regexInputString;
                clone.regexOutputString = regexOutputString;
                
                return clone;
            }
        }

        #endregion SplitSource

        #region fields

        /// <summary>
        /// Not null after construction unless a caller assigns null through Source; SaveXML writes
        /// nothing while it is null.
        /// </summary>
        private FieldMapping.SourceObject source;
        private string destField;
        /// <summary>
        /// Starts true on a new mapping, but LoadXML sets it false whenever the compColumn element
        /// is missing, and SaveXML writes that element only when the flag is true. Saving and
        /// loading therefore keep the value, while a loaded mapping without the element ends up
        /// false.
        /// </summary>
        private bool comparisonColumn = true;
        private bool primary = false;

        #endregion
        
        #region constructors

        /// <summary>
        /// Starts with a NoSource, so Source, Clone and SaveXML have an object to work with before
        /// any source is chosen.
        /// </summary>
        public FieldMapping()
        {
            this.Source = new NoSource();
        }
        #endregion

        #region accessor functions

        /// <summary>
        /// Name of the target field; SaveXML writes nothing while it is null.
        /// </summary>
        public string Destination
        {
            get
            {
                return destField;
            }
            set
            {
                destField = value;
            }
        }

        public bool ComparisonColumn
        {
            get
            {
                return comparisonColumn;
            }
            set
            {
                comparisonColumn = value;
            }
        }

        /// <summary>
        /// True if the dest is a primary key to identify an entry when
        /// it comes to updates
        /// </summary>
        public bool Primary
        {
            get
            {
                return primary;
            }
            set
            {
                primary = value;
            }
        }

        public SourceObject Source
        {
            get
            {
                return source;
            }
            set
            {
                // Accepts any source object, including null; nothing here ties it to Destination
                // or checks its mode.
                source = value;
            }
        }

        /// <summary>
        /// Load a Fieldmapping Profile from xml
        /// </summary>
        public void LoadXML(System.Xml.XmlElement element, IDataTable tableA, IDataTable tableB)
        {
            // The two tables are only checked for null and are not otherwise used, yet a null
            // table makes the method return without loading anything. Any exception from a
            // source's loader or from XML access is logged and swallowed, so a failure can leave
            // the mapping partly updated, for example with a new source but the old destination.
            try
            {
                if (element == null || tableA == null || tableB == null)
                {
                    return;
                }

                // Without a type element that has text, the method returns with nothing changed.
                XmlNode node = element.SelectSingleNode("type");
                if (node is XmlElement && node.InnerText != "")
                {
                    if (node.InnerText != null && node.InnerText != "")
                    {
                        // The cases are the class names that SaveXML writes through
                        // GetType().Name, so renaming a source class stops profiles saved under
                        // the old name from loading. An unrecognized name leaves the current
                        // source object in place, and that object then loads the A element itself.
                        switch (node.InnerText)
                        {
                            case "NoSource":
                                source = new NoSource();
                                break;
                            case "FieldSource":
                                source = new FieldSource();
                                break;
                            case "SQLSource":
                                source = new SQLSource();
                                break;
                            case "ValueSource":
                                source = new ValueSource();
                                break;
                            case "ScriptSource":
                                source = new ScriptSource();
                                break;
                            case "ReplacementSource":
                                source = new ReplacementSource();
                                break;
                            case "MergeSource":
                                source = new MergeSource();
                                break;
                            case "SplitSource":
                                source = new SplitSource();
                                break;
                        }
                    }
                    // The source reads its own settings from element A; without an A element it
                    // keeps its constructor defaults.
                    if (source != null)
                    {
                        XmlNode sourceNode = element.SelectSingleNode("A");
                        if (sourceNode is XmlElement)
                        {
                            source.LoadXML((XmlElement)sourceNode);
                        }
                    }
                    // The destination is the plain text of element B; without B, the previous
                    // destination stays.
                    XmlNode destNode = element.SelectSingleNode("B");
                    if (destNode is XmlElement)
                    {
                        destField = destNode.InnerText;
                    }

                    XmlNode ccNode = element.SelectSingleNode("compColumn");
                    // Reset to false first so that a missing element means false, mirroring
                    // SaveXML, which writes the element only when the flag is true. Only the exact
                    // text True counts.
                    comparisonColumn = false;
                    if (ccNode is XmlElement)
                    {
                        comparisonColumn = ccNode.InnerText == Boolean.TrueString;
                    }

                    XmlNode pNode = element.SelectSingleNode("primary");
                    // Same rule as compColumn: an absent element, or any text other than True,
                    // gives false.
                    primary = false;
                    if (pNode is XmlElement)
                    {
                        primary = pNode.InnerText == Boolean.TrueString;
                    }

                }
            }
            catch (Exception e)
            {
                // Logged at Info level only; the caller gets no sign that loading failed.
                RootLogger.Info(Resources.UnabletoloadfieldmappingP, e);
            }
        }

        /// <summary>
        /// Saves this fieldmapping to xml
        /// </summary>
        public void SaveXML(System.Xml.XmlElement element, IDataTable tableA, IDataTable tableB)
        {

            // Appends type, A and B, then compColumn and primary only when they are true. Nothing
            // is written if either table, the source or the destination is null. An exception
            // partway through is logged after some elements may already have been appended.
            try
            {
                if (element == null || tableA == null || tableB == null || source == null || destField == null)
                {
                    return;
                }

                //source type
                XmlElement newNode = element.OwnerDocument.CreateElement("type");
                // The bare class name, for example SQLSource, is what the switch in LoadXML
                // matches.
                newNode.InnerText = source.GetType().Name;
                element.AppendChild(newNode);
                //source
                newNode = element.OwnerDocument.CreateElement("A");
                // The source fills A before it is attached; each source class picks its own layout
                // of children, attributes or text inside A.
                source.SaveXML(newNode);
                element.AppendChild(newNode);

                //destination
                newNode = element.OwnerDocument.CreateElement("B");
                newNode.InnerText = destField;
                element.AppendChild(newNode);

                if (comparisonColumn == true)
                {
                    newNode = element.OwnerDocument.CreateElement("compColumn");
                    newNode.InnerText = Boolean.TrueString;
                    element.AppendChild(newNode);
                }

                if (primary == true)
                {
                    newNode = element.OwnerDocument.CreateElement("primary");
                    // true.ToString() gives the same text as Boolean.TrueString, which LoadXML
                    // compares against.
                    newNode.InnerText = true.ToString();
                    element.AppendChild(newNode);
                }
            }
            catch (Exception e)
            {
                RootLogger.Info(Resources.UnabletosavefieldmappingP, e);
            }
        }

        #endregion

        #region IXMLStoreable-Methods

        /// <summary>
        /// Not implemented
        /// </summary>
        public void LoadXML(System.Xml.XmlElement element)
        {
            // The single-argument interface methods throw every time; loading and saving must go
            // through the overloads that take two IDataTable arguments.
            throw new Exception("Not implemented.");
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        public void SaveXML(System.Xml.XmlElement element)
        {
            throw new Exception("Not implemented.");
        }

        #endregion

        #region ICloneable-Methods

        /// <summary>
        /// Clones the fieldmapping
        /// </summary>
        public object Clone()
        {
            // Starts from the constructor's NoSource, so a mapping whose source is null clones to
            // one with a NoSource instead of null. The source is copied through its own Clone,
            // which copies nested parts for every source kind except MergeSource, whose clone
            // shares its part objects.
            FieldMapping clone = new FieldMapping();
            if (destField != null)
            {
                clone.destField = destField;
            }

            if (source != null)
            {
                clone.source = (SourceObject)source.Clone();
            }
            clone.comparisonColumn = comparisonColumn;
            clone.primary = primary;
            return clone;
        }
        #endregion ICloneable-methods

    }
}
