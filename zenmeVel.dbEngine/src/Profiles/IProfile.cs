using System;
using zenmeVel.CommonUtils.Interfaces;

namespace zenmeVel.dbEngine.Profiles
{
    /// <summary>
    /// Anything that can be kept as a named profile: it saves itself into an XML element, loads itself
    /// back from one and can be copied.
    /// </summary>
    public interface IProfile : IXMLStoreable, ICloneable
    {
    }
}
