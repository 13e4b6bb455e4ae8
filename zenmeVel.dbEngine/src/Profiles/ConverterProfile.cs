using System;
using System.Collections.Generic;
using System.Xml;
using zenmeVel.CommonUtils.Interfaces;
using zenmeVel.dbEngine.Properties;
using System.Globalization;
using System.Threading;

namespace zenmeVel.dbEngine.Profiles
{
    /// <summary>
    /// This class represents the ConverterProfile
    /// </summary>
    public class ConverterProfile : IProfile, IXMLStoreable, ICloneable
    {
        private BoolConverterProfile boolConverterProfile = new BoolConverterProfile();
        private CharConverterProfile charConverterProfile = new CharConverterProfile();
        private NumberConverterProfile numberConverterProfile = new NumberConverterProfile();
        private DateTimeConverterProfile dateTimeConverterProfile = new DateTimeConverterProfile();
        private DefaultValue defaultValue = DefaultValue.DBDefault;

        public BoolConverterProfile BoolConverterProfile
        {
            get { return boolConverterProfile; }
        }

        public CharConverterProfile CharConverterProfile
        {
            get { return charConverterProfile; }
            set { charConverterProfile = value; }
        }

        public NumberConverterProfile NumberConverterProfile
        {
            get { return numberConverterProfile; }
            set { numberConverterProfile = value; }
        }

        public DateTimeConverterProfile DateTimeConverterProfile
        {
            get { return dateTimeConverterProfile; }
            set { dateTimeConverterProfile = value; }
        }

        public DefaultValue Default
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

       
        #region IXMLStoreable-Member

        public void LoadXML(XmlElement element)
        {
            if (element == null)
            {
                return;
            }
            // BoolConverterOptions
            XmlNode boolConverterNode = element.SelectSingleNode("boolConverterOptions");
            if (boolConverterNode is XmlElement)
			{
                boolConverterProfile.LoadXML((XmlElement)boolConverterNode);
			}
            
            // CharConverterOptions
            XmlNode charConverterNode = element.SelectSingleNode("charConverterOptions");
            if (charConverterNode is XmlElement)
            {
                charConverterProfile.LoadXML((XmlElement)charConverterNode);
            }

            // NumberConverterOptions
            XmlNode numberConverterNode = element.SelectSingleNode("numberConverterOptions");
            if (numberConverterNode is XmlElement)
            {
                numberConverterProfile.LoadXML((XmlElement)numberConverterNode);
            }

            // DateTimeConversionOptions
            XmlNode datetimeConverterNode = element.SelectSingleNode("dateTimeConverterOptions");
            if (datetimeConverterNode is XmlElement)
            {
                dateTimeConverterProfile.LoadXML((XmlElement)datetimeConverterNode);
            }

            // default
            defaultValue = DefaultValue.DBDefault;
            XmlNode defaultValueNode = element.SelectSingleNode("default");
            if (defaultValueNode is XmlElement)
            {
				try
				{
					// Parsing is case-sensitive; an unknown or malformed value leaves the
					// DBDefault set just above.
					defaultValue = (DefaultValue)Enum.Parse(defaultValue.GetType(), defaultValueNode.InnerText);
				}
				catch {}
            }
        }

        public void SaveXML(XmlElement element)
        {
            if (element == null)
            {
                return;
            }
            // BoolConverterOptions
            XmlElement boolConverterNode = element.OwnerDocument.CreateElement("boolConverterOptions");
            boolConverterProfile.SaveXML(boolConverterNode);
            element.AppendChild(boolConverterNode);

            // CharConverterOptions
            XmlElement charConverterNode = element.OwnerDocument.CreateElement("charConverterOptions");
            charConverterProfile.SaveXML(charConverterNode);
            element.AppendChild(charConverterNode);

            // NumberConverterOptions;
            XmlElement numberConverterNode = element.OwnerDocument.CreateElement("numberConverterOptions");
            numberConverterProfile.SaveXML(numberConverterNode);
            element.AppendChild(numberConverterNode);

            // DateTimeConversionOptions
            XmlElement datetimeConverterNode = element.OwnerDocument.CreateElement("dateTimeConverterOptions");
            dateTimeConverterProfile.SaveXML(datetimeConverterNode);
            element.AppendChild(datetimeConverterNode);

            // default
            XmlElement defaultValueNode = element.OwnerDocument.CreateElement("default");
            defaultValueNode.InnerText = defaultValue.ToString();
            element.AppendChild(defaultValueNode);

        }

        #endregion
 
        #region ICloneable-Member

        public object Clone()
        {
            // Each sub-profile is cloned so that edits to the copy do not affect this profile.
            return new ConverterProfile()
            {
              boolConverterProfile = (BoolConverterProfile)this.boolConverterProfile.Clone(),
              charConverterProfile = ((CharConverterProfile)charConverterProfile.Clone()),
              numberConverterProfile = (NumberConverterProfile)numberConverterProfile.Clone(),
              dateTimeConverterProfile = (DateTimeConverterProfile)dateTimeConverterProfile.Clone(),
              defaultValue = this.defaultValue,
            };
        }

        #endregion

        public enum DefaultValue
        {
            Null,
            DBDefault,
            UserDefaultDBDefault,
        }

    }

    /// <summary>
    /// This class represents the BoolConverterProfile
    /// </summary>
    public class BoolConverterProfile : IProfile, IXMLStoreable, ICloneable
    {
        public class BoolStringPair : ICloneable
        {
            private string trueString;

            public string True
            {
                get
                {
                    return trueString;
                }
   
            }
            private string falseString;

            public string False
            {
                get
                {
                    return falseString;
                }
            }
            	
            public BoolStringPair(string trueString, string falseString)
            {
                this.trueString = trueString;
                this.falseString = falseString;
            }
            /// <summary>
            /// Equality is by both strings, so Contains and Remove in the owning list match pairs
            /// by value, not by reference.
            /// </summary>
            public override bool Equals(object obj)
            {
                BoolStringPair pair = obj as BoolStringPair;
                if (pair == null)
                {
                    return false;
                }
                return pair.falseString == this.falseString && pair.trueString == this.trueString;
            }
            #region ICloneable-Member

            public object Clone()
            {
                return new BoolStringPair(trueString, falseString);
            }

            #endregion
        }
        /// <summary>
        /// The default pair is the pair the constructor adds, so SaveXML's reference comparison
        /// marks it as default.
        /// </summary>
        private BoolStringPair defaultBoolStringPair = new BoolStringPair(true.ToString(), false.ToString());
        private List<BoolStringPair> boolStrings = new List<BoolStringPair>();
        private bool defaultValue = true;

        public System.Collections.ObjectModel.ReadOnlyCollection<BoolStringPair> GetBoolStringEnumerator()
        {
            return boolStrings.AsReadOnly();
        }

        public void DeleteBoolStringPair(BoolStringPair boolStringPair)
        {
            if (boolStrings.Contains(boolStringPair))
            {
                // At least one mapping must always remain; removing the last one throws.
                if (boolStrings.Count == 1)
                {
                    throw new ArgumentException(Resources.YoucantremoveallstringmappingsP);
                }
                boolStrings.Remove(boolStringPair);
                // If the removed pair was the default, the first remaining pair becomes the
                // default.
                if (boolStringPair.Equals(defaultBoolStringPair))
                {
                    defaultBoolStringPair = boolStrings[0];
                }
            }
        }

        /// <summary>
        /// Throws on an empty list before anything is cleared, so a failed call leaves the current
        /// pairs untouched. The first pair becomes the default.
        /// </summary>
        public void ReplaceAllBoolStringPairs(List<BoolStringPair> pairs)
        {
            if (pairs.Count == 0)
            {
                throw new ArgumentException(Resources.YoucantremoveallstringmappingsP);
            }
            boolStrings.Clear();
            foreach (BoolStringPair boolStringPair in pairs)
            {
                boolStrings.Add(boolStringPair);
            }
            defaultBoolStringPair = pairs[0];
        }

        public void AddBoolStringPair(BoolStringPair boolStringPair)
        {
            // Duplicates by value are ignored.
            if (!boolStrings.Contains(boolStringPair))
            {
                boolStrings.Add(boolStringPair);
            }
        }

        public BoolStringPair DefaultBoolStringPair
        {
            get
            {
                return defaultBoolStringPair;
            }
            set
            {
                // The new default must already be in the list, compared by value.
                if (!boolStrings.Contains(value))
                {
                    throw new ArgumentException();
                }
                defaultBoolStringPair = value;
            }
        }

        public bool Default
        {
            get
            {
                return defaultValue;
            }
            set
            {
               defaultValue = value;
            }
        }

        public BoolConverterProfile()
        {
            boolStrings.Add(defaultBoolStringPair);
        }

        #region IXMLStoreable-Member

        public void LoadXML(System.Xml.XmlElement element)
        {
            if (element == null)
            {
                return;
            }
            // Existing pairs are dropped; if the XML holds no valid pairs, the list stays empty
            // and the default pair stays null. Pairs without one marked as default take the
            // first pair as default, as the constructor and ReplaceAllBoolStringPairs do.
            boolStrings.Clear();
            defaultValue = true;
            defaultBoolStringPair = null;
            // Only pairs with both a non-empty "true" and a non-empty "false" attribute are read.
            XmlNodeList list = element.SelectNodes("boolStrings/pair[@true!=''][@false!='']");
            foreach (XmlNode node in list)
            {
                if (node is XmlElement)
                {
                    BoolStringPair bsp = new BoolStringPair(((XmlElement)node).GetAttribute("true"), ((XmlElement)node).GetAttribute("false"));
                    boolStrings.Add(bsp);
                    // If several pairs are marked as default, the last one wins.
                    if (((XmlElement)node).GetAttribute("default") == "true")
                    {
                        defaultBoolStringPair = bsp;
                    }
                }
            }
            if (defaultBoolStringPair == null && boolStrings.Count > 0)
                defaultBoolStringPair = boolStrings[0];

            
            XmlNode node2 = element.SelectSingleNode("defaultValue");
            // A missing defaultValue element makes node2 null, and this line throws outside the
            // try block.
            string s = node2.InnerText;
            try
            {
                // Text that is not a boolean keeps the true set above.
                defaultValue = Convert.ToBoolean(s);
            }
            catch
            {
            }
        }
        
        public void SaveXML(System.Xml.XmlElement element)
        {
            if (element == null)
            {
                return;
            }

            XmlElement boolStringsElement = element.OwnerDocument.CreateElement("boolStrings");
            foreach (BoolStringPair bsp in boolStrings)
            {
                XmlElement pairElement = element.OwnerDocument.CreateElement("pair");
                pairElement.SetAttribute("true", bsp.True);
                pairElement.SetAttribute("false", bsp.False);
                // Compared by reference, so only the exact instance held as the default is marked.
                if (defaultBoolStringPair == bsp)
                {
                    pairElement.SetAttribute("default", "true");
                }
                boolStringsElement.AppendChild(pairElement);
            }

            element.AppendChild(boolStringsElement);

            XmlElement defaultValueNode = element.OwnerDocument.CreateElement("defaultValue");
            defaultValueNode.InnerText = defaultValue.ToString();
            element.AppendChild(defaultValueNode);
        }

        #endregion

        #region ICloneable-Member

        public object Clone()
        {
            // The pair the new profile's constructor adds is dropped, so the clone holds only the
            // copied pairs.
            BoolConverterProfile theClone = new BoolConverterProfile();
            theClone.boolStrings.Clear();
            foreach(BoolStringPair bsp in boolStrings)
            {
                BoolStringPair clonedBsp = (BoolStringPair)bsp.Clone();
                // Compared by reference, so the clone's default points to the matching copied
                // pair.
                if (bsp == defaultBoolStringPair)
                {
                    theClone.defaultBoolStringPair = clonedBsp;
                }
                theClone.boolStrings.Add(clonedBsp);
            }
            theClone.defaultValue = this.defaultValue;
            return theClone;
        }

        #endregion
 
    }

    /// <summary>
    /// This class represents the CharConverterProfile
    /// </summary>
    public class CharConverterProfile : IProfile, IXMLStoreable, ICloneable
    {
        private bool convertNumber = false;

        public bool ConvertNumber
        {
            get
            {
                return convertNumber;
            }
            set
            {
                convertNumber = value;
            }
        }

        #region IXMLStoreable-Member

        public void LoadXML(System.Xml.XmlElement element)
        {
            if (element == null)
            {
                return;
            }
            XmlNode node = element.SelectSingleNode("numberDetection");
            // A missing numberDetection element makes node null, and this line throws outside the
            // try block.
            string s = node.InnerText;
            try
            {
                convertNumber = Convert.ToBoolean(s);
            }
            catch
            {

            }
        }

        public void SaveXML(System.Xml.XmlElement element)
        {
            if (element == null)
            {
                return;
            }
            XmlElement numberDetectionNode = element.OwnerDocument.CreateElement("numberDetection");
            numberDetectionNode.InnerText = convertNumber.ToString();
            element.AppendChild(numberDetectionNode);
        }

        #endregion
 
        #region ICloneable-Member

        public object Clone()
        {
            return new CharConverterProfile() { convertNumber = this.convertNumber };
        }

        #endregion
    }
 
    /// <summary>
    /// This class represents the NumberConverterProfile
    /// </summary>
    public class NumberConverterProfile : IProfile, IXMLStoreable, ICloneable
    {
        byte defaultUnsignedValue = 0;
        /// <summary>
        /// Each culture is a copy of the current thread culture taken at construction, so later
        /// changes to the thread culture do not affect it.
        /// </summary>
        private CultureInfo inputCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
        private CultureInfo outputCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();

        public byte DefaultUnsigned
        {
            get
            {
                return defaultUnsignedValue;
            }
            set
            {
                // Accepts 0 to 127 only; 128 or more throws OverflowException. LoadXML writes the
                // field directly and skips this check, so it can hold up to 255.
                if (value > 127) // 0x7f
                {
                    throw new System.OverflowException();
                }
                defaultUnsignedValue = value;
            }
        }

        public CultureInfo InputCulture
        {
            get
            {
                return inputCulture;
            }
            set
            {
                inputCulture = value;
            }
        }
        public CultureInfo OutputCulture
        {
            get
            {
                return outputCulture;
            }
            set
            {
                outputCulture = value;
            }
        }


        #region IXMLStoreable-Member
        public void LoadXML(System.Xml.XmlElement element)
        {
            if (element == null)
            {
                return;
            }
            // Values are reset first, so any element that is missing or fails to parse falls back
            // to 0 and the current thread culture.
            defaultUnsignedValue = 0;
            inputCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            outputCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            
            XmlNode node = element.SelectSingleNode("defaultUnsignedValue");
            // A missing element throws here, outside the try; the same holds for the culture
            // elements below.
            string s = node.InnerText;
            try
            {
                defaultUnsignedValue = Convert.ToByte(s);
            }
            catch
            {
            }

            XmlNode inputCultureNode = element.SelectSingleNode("inputCulture");
            if (!string.IsNullOrEmpty(inputCultureNode.InnerText))
            {
                try
                {
                    // An unknown culture name keeps the thread-culture copy set above.
                    inputCulture = new CultureInfo(inputCultureNode.InnerText);
                }
                catch
                {
                }
            }

            XmlNode outputCultureNode = element.SelectSingleNode("outputCulture");
            if (!string.IsNullOrEmpty(outputCultureNode.InnerText))
            {
                try
                {
                    outputCulture = new CultureInfo(outputCultureNode.InnerText);
                }
                catch
                {
                }
            }

        }

        public void SaveXML(System.Xml.XmlElement element)
        {
            if (element == null)
            {
                return;
            }
            XmlElement defaultUnsignedNode = element.OwnerDocument.CreateElement("defaultUnsignedValue");            
            defaultUnsignedNode.InnerText = defaultUnsignedValue.ToString();
            element.AppendChild(defaultUnsignedNode);

            XmlElement inputCultureNode = element.OwnerDocument.CreateElement("inputCulture");
            // Saves the culture name only, so custom changes to the culture's formats are not
            // stored.
            inputCultureNode.InnerText = inputCulture.Name;
            element.AppendChild(inputCultureNode);

            XmlElement outputCultureNode = element.OwnerDocument.CreateElement("outputCulture");
            outputCultureNode.InnerText = outputCulture.Name;
            element.AppendChild(outputCultureNode);
        }

        #endregion
 
        #region ICloneable-Member

        public object Clone()
        {
            return new NumberConverterProfile()
            {
                defaultUnsignedValue = this.defaultUnsignedValue,
                inputCulture = (CultureInfo)this.inputCulture.Clone(),
                outputCulture = (CultureInfo)this.outputCulture.Clone()
            };
        }

        #endregion
 
    }

    /// <summary>
    /// Thisclass represents the Datetime Converter Profile
    /// </summary>
    public class DateTimeConverterProfile : IProfile, IXMLStoreable, ICloneable
    {
        public enum DTNumberRepresentation
        {
            Timestamp,
            Flat
        }
        public enum TSNumberRepresentation
        {
            Seconds,
            Miliseconds
        }
        private DTNumberRepresentation numberRepresentation = DTNumberRepresentation.Timestamp;
        private TSNumberRepresentation tsNumberRepresentation = TSNumberRepresentation.Seconds;

        private CultureInfo inputCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
        private CultureInfo outputCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();

        private string format = "";

        public DTNumberRepresentation NumberRepresentation
        {
            get
            {
                return numberRepresentation;
            }
            set
            {
                numberRepresentation = value;
            }
        }

        public TSNumberRepresentation TimespanNumberRepresentation
        {
            get
            {
                return tsNumberRepresentation;
            }
            set
            {
                tsNumberRepresentation = value;
            }
        }

        public CultureInfo InputCulture
        {
            get
            {
                return inputCulture;
            }
            set
            {
                inputCulture = value;
            }
        }
        public CultureInfo OutputCulture
        {
            get
            {
                return outputCulture;
            }
            set
            {
                outputCulture = value;
            }
        }

        public string Format
        {
            get
            {
                return format;
            }
            set
            {
                format = value;
            }
        }


        #region IXMLStoreable-Member

        public void LoadXML(System.Xml.XmlElement element)
        {
            if (element == null)
            {
                return;
            }
            // Resetting first means a partial or invalid element ends up with the defaults: thread
            // culture, Timestamp, Seconds and an empty format.
            inputCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            outputCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            numberRepresentation = DTNumberRepresentation.Timestamp;
            tsNumberRepresentation = TSNumberRepresentation.Seconds;
            format = "";

            XmlNode inputCultureNode = element.SelectSingleNode("inputCulture");
            // A missing culture element makes the node null, and this line throws.
            if (!string.IsNullOrEmpty(inputCultureNode.InnerText))
            {
                try
                {
                    inputCulture = new CultureInfo(inputCultureNode.InnerText);
                }
                catch { }
            }

            XmlNode outputCultureNode = element.SelectSingleNode("outputCulture");
            if (!string.IsNullOrEmpty(outputCultureNode.InnerText))
            {
                try
                {
                    outputCulture = new CultureInfo(outputCultureNode.InnerText);
                }
                catch { }
            }

            XmlNode numberRepresentationNode = element.SelectSingleNode("numberRepresentation");
            try
            {
                // A missing element makes the node null; the NullReferenceException is caught, so
                // the value keeps its default.
                numberRepresentation = (DTNumberRepresentation)Enum.Parse(numberRepresentation.GetType(), numberRepresentationNode.InnerText);
            }
            catch
            {
                
            }
            
            XmlNode timespanNumberRepresentationNode = element.SelectSingleNode("timespanNumberRepresentation");
            try
            {
                tsNumberRepresentation = (TSNumberRepresentation)Enum.Parse(tsNumberRepresentation.GetType(), timespanNumberRepresentationNode.InnerText);
            }
            catch
            {

            }

            XmlNode formatNode = element.SelectSingleNode("format");
            // Unlike the other elements, a missing or empty format element is tolerated and leaves
            // the format empty.
            if(formatNode is XmlElement && !string.IsNullOrEmpty(formatNode.InnerText))
            {
                format = formatNode.InnerText;
            }
        }

        public void SaveXML(System.Xml.XmlElement element)
        {
            if (element == null)
            {
                return;
            }
            XmlElement inputCultureNode = element.OwnerDocument.CreateElement("inputCulture");
            // Saves the culture name only; custom changes to the culture's formats are not kept.
            inputCultureNode.InnerText = inputCulture.Name;
            element.AppendChild(inputCultureNode);

            XmlElement outputCultureNode = element.OwnerDocument.CreateElement("outputCulture");
            outputCultureNode.InnerText = outputCulture.Name;
            element.AppendChild(outputCultureNode);

            XmlElement numberRepresentationNode = element.OwnerDocument.CreateElement("numberRepresentation");
            numberRepresentationNode.InnerText = numberRepresentation.ToString();
            element.AppendChild(numberRepresentationNode);

            XmlElement tsNumberRepresentationNode = element.OwnerDocument.CreateElement("timespanNumberRepresentation");
            tsNumberRepresentationNode.InnerText = tsNumberRepresentation.ToString();
            element.AppendChild(tsNumberRepresentationNode);

            XmlElement formatNode = element.OwnerDocument.CreateElement("format");
            formatNode.InnerText = format;
            element.AppendChild(formatNode);
        }

        #endregion

        #region ICloneable-Member

        public object Clone()
        {
            return new DateTimeConverterProfile()
            {
                numberRepresentation = this.numberRepresentation,
                tsNumberRepresentation = this.tsNumberRepresentation,
                inputCulture = (CultureInfo)this.inputCulture.Clone(),
                outputCulture = (CultureInfo)this.outputCulture.Clone(),
                format = format
            };
        }

        #endregion

    }
}
