/*
 * Contract for objects that read and write their state through an XmlElement.
 */
using System.Xml;

namespace zenmeVel.CommonUtils.Interfaces
{
    public interface IXMLStoreable
    {
        void LoadXML(XmlElement element);
        void SaveXML(XmlElement element);        
    }
}
