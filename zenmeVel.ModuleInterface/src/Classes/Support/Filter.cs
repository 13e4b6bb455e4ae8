using System;
using System.Collections.Generic;
using System.Xml;
using zenmeVel.CommonUtils.Interfaces;

namespace zenmeVel.ModuleInterface.Classes.Support
{
    /// <summary>
    /// filter that can be used when receiving data from a database table
    /// some DataHandler (DataViewer or BaseDataReceiver) will request a filter or will use a static one
    /// 
    /// the filter which limits the data which is returned isb used for getting the data set
    /// you need to append it to the sql Query (other)
    /// 
    /// some update properties can be used when updateing a table
    /// </summary>
    public class Filter : IXMLStoreable, ICloneable
    {
        /// <summary>
        /// column which should be used for sorting the resut
        /// only needed if sort mode is not none
        /// </summary>
        private string sortColumn = "";

        /// <summary>
        /// sort mode which should be used for the data set
        /// </summary>
        private SortingMode sortMode = SortingMode.None;

        /// <summary>
        /// number of records that should be counted
        /// </summary>
        private ulong limit = 50;

        /// <summary>
        /// defines if the limit is enabled
        /// </summary>
        private bool limitEnabled = true;

        /// <summary>
        /// a list of all view filters
        /// </summary>
        private List<ViewFilter> viewFilters = new List<ViewFilter>();

        /// <summary>
        /// position where the next limit should be made
        /// manily browse for this template: 
        /// 
        /// limit 10 position 0 
        /// limit 10 position 1
        /// limit 10 position 2
        /// </summary>
        private ulong position = 0;

        /// <summary>
        /// the (native) sql for where clause of the filter
        /// </summary>
        private string where = "";

        /// <summary>
        /// the (native) sql for the orderby
        /// </summary>
        private string orderBy = "";

        /// <summary>
        /// create a default filter
        /// </summary>
        public Filter()
        {
        }

        /// <summary>
        /// create a new filter object
        /// </summary>
        /// <param name="limit">limit to use</param>
        /// <param name="limitEnabled">true if the limit is enabled</param>
        public Filter(ulong limit, bool limitEnabled)
        {
            // By default the limit is enabled at 50 rows, so a new filter already pages the
            // result; pass false to read all rows.
            this.limit = limit; ;
            this.limitEnabled = limitEnabled;
        }

        /// <summary>
        /// column which should be used for sorting the resut
        /// </summary>
        public string SortColumn
        {
            get
            {
                return sortColumn;
            }

            set
            {
                sortColumn = value;
            }
        }

        /// <summary>
        /// sort mode which should be used for the data set
        /// </summary>
        public SortingMode SortMode
        {
            get
            {
                return sortMode;
            }

            set
            {
                sortMode = value;
            }
        }

        /// <summary>
        /// number of records that should be counted
        /// </summary>
        public ulong Limit
        {
            get
            {
                return limit;
            }

            // The limit only applies while LimitEnabled is true; the value is kept when it is
            // turned off so it comes back when it is turned on again.
            set
            {
                limit = value;
            }
        }

        /// <summary>
        /// defines if the limit is enabled
        /// </summary>
        public bool LimitEnabled
        {
            get
            {
                return limitEnabled;
            }

            set
            {
                limitEnabled = value;
            }
        }

        /// <summary>
        /// position where the next limit should be made
        /// manily browse for this template: 
        /// 
        /// limit 10 position 0 
        /// limit 10 position 1
        /// limit 10 position 2
        /// </summary>
        public ulong Position
        {
            get
            {
                return position;
            }

            // Position counts pages, not rows: with a limit of 10, position 2 starts at row 20, so
            // the offset is Limit * Position.
            set
            {
                position = value;
            }
        }

        /// <summary>
        /// the (native) sql for where clause of the filter
        /// </summary>
        public string Where
        {
            // Where and OrderBy hold native SQL that the module adds to its own query as it
            // stands, so the text must suit that module's SQL dialect.
            get
            {
                return where;
            }

            set
            {
                where = value;
            }
        }

        /// <summary>
        /// the (native) sql for the orderby
        /// </summary>
        public string OrderBy
        {
            get
            {
                return orderBy;
            }

            set
            {
                orderBy = value;
            }
        }

        /// <summary>
        /// defines if there is a native filter sql string
        /// </summary>
        /// <returns>true if either oder by is != "" or where is != "" or the limit is enabled</returns>
        public bool IsInitialized()
        {
            // With the default filter this returns true, because the limit is enabled even when
            // Where and OrderBy are empty.
            return !string.IsNullOrEmpty(where) || !string.IsNullOrEmpty(orderBy) || limitEnabled;
        }

        /// <summary>
        /// view filters
        /// </summary>
        public List<ViewFilter> ViewFilterList
        {
            get
            {
                return viewFilters;
            }

            // The setter keeps the list it is given by reference, so later changes made to that
            // list also change this filter.
            set
            {
                viewFilters = value;
            }
        }

        #region IXMLStoreable Members

        /// <summary>
        /// load a filter out of an xml element
        /// </summary>
        /// <param name="element">xml element to load the filter out of</param>
        public void LoadXML(XmlElement element)
        {
            try
            {
                // A null element leaves the current values as they are instead of failing.
                if (element == null)
                {
                    return;
                }

                XmlNode tmp = null;
                try
                {
                    // The [text()!=''] test skips empty elements, so an empty tag keeps the
                    // current value instead of being parsed.
                    tmp = element.SelectSingleNode("limit[text()!='']");
                    if (tmp != null)
                    {
                        // Each number or flag is parsed inside its own try, so one bad value
                        // leaves that field unchanged and the other fields still load.
                        this.limit = Convert.ToUInt64(tmp.InnerText.Trim());
                    }
                }
                catch { }
                try
                {
                    tmp = element.SelectSingleNode("limitEnabled[text()!='']");
                    if (tmp != null)
                    {
                        this.limitEnabled = Convert.ToBoolean(tmp.InnerText.Trim());
                    }
                }
                catch { }
                try
                {
                    tmp = element.SelectSingleNode("position[text()!='']");
                    if (tmp != null)
                    {
                        this.position = Convert.ToUInt64(tmp.InnerText.Trim());
                    }
                }
                catch { }

                // Where and OrderBy are not wrapped in their own try; an error here lands in the
                // outer catch and leaves the later fields unread.
                tmp = element.SelectSingleNode("where[text()!='']");
                if (tmp != null)
                {
                    this.where = tmp.InnerText.Trim();
                }

                tmp = element.SelectSingleNode("orderBy[text()!='']");
                if (tmp != null)
                {
                    this.orderBy = tmp.InnerText.Trim();
                }

                // Loaded view filters are added to the list already there, so loading twice into
                // the same filter gives duplicates.
                XmlNodeList filterNodes = element.SelectNodes("viewFilters/filter");
                ViewFilter newFilter = null;
                foreach (XmlNode filter in filterNodes)
                {
                    newFilter = new ViewFilter();
                    newFilter.LoadXML(filter as XmlElement);
                    viewFilters.Add(newFilter);
                }
            }
            catch { }
        }

        /// <summary>
        /// save a filter to an xml element
        /// </summary>
        /// <param name="element">xml element to save the filter at</param>
        public void SaveXML(XmlElement element)
        {
            try
            {
                if (element == null)
                {
                    return;
                }

                // The element names written here must match the names LoadXML reads, or the saved
                // values will not load back.
                XmlElement tmpElement = element.OwnerDocument.CreateElement("limit");
                tmpElement.InnerText = Convert.ToString(this.limit);
                element.AppendChild(tmpElement);

                XmlElement limitEnabled = element.OwnerDocument.CreateElement("limitEnabled");
                limitEnabled.InnerText = Convert.ToString(this.limitEnabled);
                element.AppendChild(limitEnabled);

                XmlElement position = element.OwnerDocument.CreateElement("position");
                position.InnerText = Convert.ToString(this.position);
                element.AppendChild(position);

                XmlElement where = element.OwnerDocument.CreateElement("where");
                where.InnerText = Convert.ToString(this.where);
                element.AppendChild(where);

                XmlElement orderby = element.OwnerDocument.CreateElement("orderBy");
                orderby.InnerText = Convert.ToString(this.orderBy);
                element.AppendChild(orderby);

                // The viewFilters element is written even when the list is empty, so LoadXML finds
                // no filter nodes and adds nothing.
                XmlElement filtersElem = element.OwnerDocument.CreateElement("viewFilters");
                XmlElement filterElem = null;
                foreach (ViewFilter filter in viewFilters)
                {
                    filterElem = element.OwnerDocument.CreateElement("filter");
                    filter.SaveXML(filterElem);
                    filtersElem.AppendChild(filterElem);
                }
                element.AppendChild(filtersElem);
            }
            catch { }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// clone the current filer
        /// </summary>
        /// <returns>new cloned filter</returns>
        public object Clone()
        {
            // SortColumn and SortMode are not copied, so a clone has no sorting, and SaveXML does
            // not store them either.
            Filter f = new Filter();
            f.limit = limit;
            f.limitEnabled = limitEnabled;
            f.position = position;
            f.@where = @where;
            f.orderBy = orderBy;
            
            // The clone gets a new list, but it holds the same ViewFilter objects, so editing a
            // view filter in one filter also changes it in the clone.
            foreach (ViewFilter filter in viewFilters)
            {
                f.viewFilters.Add(filter);
            }
            
            return f;
        }
       
        #endregion

        /// <summary>
        /// view filter which can be added to a filter for easier filtering in the graphical user interface
        /// it does not have to be used during the datacopy, but methods for converting it to a string are
        /// provided for easy use
        /// </summary>
        public class ViewFilter : ICloneable, IXMLStoreable
        {
            /// <summary>
            /// operators for comparing some values in the database
            /// </summary>
            public enum Operators
            {
                /// <summary>
                /// =
                /// </summary>
                Equal,
                /// <summary>
                /// &lt;&gt;
                /// </summary>
                Unequal,
                /// <summary>
                /// &gt;
                /// </summary>
                Greater,
                /// <summary>
                /// &lt;
                /// </summary>
                Lesser,
                /// <summary>
                /// &gt;=
                /// </summary>
                GreaterEqual,
                /// <summary>
                /// &lt;=
                /// </summary>
                LesserEqual,
                /// <summary>
                /// LIKE
                /// </summary>
                Like,
                /// <summary>
                /// IS NULL
                /// </summary>
                IsNull,
                /// <summary>
                /// IS NOT NULL
                /// </summary>
                IsNotNull
            };

            /// <summary>
            /// operator
            /// </summary>
            private Operators filterOperator;

            /// <summary>
            /// field
            /// </summary>
            private string sourceField;

            /// <summary>
            /// operand
            /// </summary>
            private string operand;

            /// <summary>
            /// association array between the strings and the operators for parsing
            /// </summary>
            protected Dictionary<string, Operators> filterToStringAssoc = new Dictionary<string, Operators>();

            /// <summary>
            /// create a default viewfilter
            /// </summary>
            public ViewFilter()
            {
                // Each operator has exactly one string. Dictionary.Add throws on a duplicate key,
                // so a new entry needs a key that is not used yet.
                this.filterToStringAssoc.Add("=", Operators.Equal);
                this.filterToStringAssoc.Add(">", Operators.Greater);
                this.filterToStringAssoc.Add(">=", Operators.GreaterEqual);
                // The keys "NULL" and "NOT NULL" are not written with "IS", so whoever builds the
                // SQL has to add it.
                this.filterToStringAssoc.Add("NOT NULL", Operators.IsNotNull);
                this.filterToStringAssoc.Add("NULL", Operators.IsNull);
                this.filterToStringAssoc.Add("<", Operators.Lesser);
                this.filterToStringAssoc.Add("<=", Operators.LesserEqual);
                this.filterToStringAssoc.Add("LIKE", Operators.Like);
                this.filterToStringAssoc.Add("<>", Operators.Unequal);
            }

            /// <summary>
            /// create a new vioew filter
            /// </summary>
            /// <param name="sourceField">field</param>
            /// <param name="filterOperator">operator</param>
            /// <param name="operand">operand</param>
            public ViewFilter(string sourceField, Operators filterOperator, string operand)
                : this()
            {
                this.sourceField = sourceField;
                this.filterOperator = filterOperator;
                this.operand = operand;
            }

            /// <summary>
            /// operator
            /// </summary>
            public Operators Operator
            {
                get
                {
                    return filterOperator;
                }
                set
                {
                    filterOperator = value;
                }
            }

            /// <summary>
            /// field name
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
            /// operand
            /// </summary>
            public string Operand
            {
                get
                {
                    return operand;
                }
                set
                {
                    operand = value;
                }
            }

            /// <summary>
            /// get an operator to an string 
            /// return a new operator for invalid strings
            /// </summary>
            /// <param name="op">string to get the operator for (=, &lt;&gt;, LIKE, ...)</param>
            /// <returns>operator that fit</returns>
            public Operators GetOperatorFromString(string op)
            {
                // An unknown string leaves the default enum value, which is Equal, so bad input
                // turns into "=" without any error.
                Operators tmpOperators = new Operators();
                this.filterToStringAssoc.TryGetValue(op, out tmpOperators);
                return tmpOperators;
            }

            /// <summary>
            /// convert a filter to a string like field operator 'operand'
            /// </summary>
            /// <returns>string of the filter</returns>
            public override string ToString()
            {
                // Single quotes in the operand are doubled, so O'Brien becomes 'O''Brien'. A null
                // operand gives ''. The field name is not quoted, and IsNull still adds an
                // operand.
                return sourceField + " " + GetStringFromOperator(filterOperator)
                    + " '" + (operand == null ? null : operand.Replace("'", "''")) + "'";
            }

            /// <summary>
            /// get the string to an operator   
            /// return "=" if no string is found for the operator
            /// </summary>
            /// <param name="selectedOp">selected operator</param>
            /// <returns>operator as string</returns>
            public string GetStringFromOperator(Operators selectedOp)
            {
                // The loop looks at every entry and keeps the last match; since each operator
                // appears once here, that is the only match.
                string retVal = "=";

                foreach (KeyValuePair<string, Operators> keyValue in this.filterToStringAssoc)
                {
                    if (keyValue.Value == selectedOp)
                    {
                        retVal = keyValue.Key;
                    }
                }
                return retVal;
            }

            /// <summary>
            /// clone a filter
            /// </summary>
            /// <returns>new cloned filter</returns>
            public object Clone()
            {
                // Clone builds a new object, so the clone gets its own string to operator table.
                return new ViewFilter(sourceField, filterOperator, operand);
            }

            
            #region IXMLStoreable Members

            /// <summary>
            /// load an view filter from an xml element
            /// </summary>
            /// <param name="element">xml element to load the view filter out of</param>
            public void LoadXML(System.Xml.XmlElement element)
            {
                try
                {
                    if (element == null)
                    {
                        return;
                    }

                    XmlNode tmp = null;
                    // Empty elements are skipped, so values that were saved as empty strings load
                    // back as the current values, which are null for a new view filter.
                    tmp = element.SelectSingleNode("sourceField[text()!='']");
                    if (tmp != null)
                    {
                        this.sourceField = tmp.InnerText.Trim();
                    }

                    tmp = element.SelectSingleNode("operand[text()!='']");
                    if (tmp != null)
                    {
                        this.operand = tmp.InnerText.Trim();
                    }

                    // The operator has its own try, so an unknown name leaves the current operator
                    // and keeps the field and operand that were already read.
                    try
                    {
                        tmp = element.SelectSingleNode("filterOperator[text()!='']");
                        if (tmp != null)
                        {
                            this.filterOperator = (Operators)Enum.Parse(typeof(Operators), tmp.InnerText.Trim());
                        }
                    }
                    catch { }
                }
                catch { }
            }

            /// <summary>
            /// save a viewfilter to an xml element
            /// </summary>
            /// <param name="element">xml element to save the view filter at</param>
            public void SaveXML(System.Xml.XmlElement element)
            {
                try
                {
                    if (element == null)
                    {
                        return;
                    }

                    XmlElement source = element.OwnerDocument.CreateElement("sourceField");
                    // Only the operator name is saved, such as GreaterEqual, which Enum.Parse in
                    // LoadXML turns back into the same value.
                    source.InnerText = sourceField;
                    element.AppendChild(source);

                    XmlElement operand = element.OwnerDocument.CreateElement("operand");
                    operand.InnerText = this.operand;
                    element.AppendChild(operand);

                    XmlElement filterOperator = element.OwnerDocument.CreateElement("filterOperator");
                    filterOperator.InnerText = Enum.GetName(typeof(Operators), this.filterOperator);
                    element.AppendChild(filterOperator);
                }
                catch { }
            }
            #endregion            
        }

        /// <summary>
        /// modes that can be used for sorting the result set
        /// </summary>
        public enum SortingMode
        {
            /// <summary>
            /// ascending
            /// </summary>
            Asc,

            /// <summary>
            /// descending
            /// </summary>
            Desc,

            /// <summary>
            /// no sorting
            /// </summary>
            None
        };
    }
}
