/*
 * Immutable pairing of a display name with a profile object, as read from or written to a profile
 * file. Both must be non-null or the constructor throws ArgumentNullException; ToString returns
 * the name.
 */
using System;

using zenmeVel.dbEngine.Profiles;

namespace zenmeVel.dbEngine.Configuration
{
  public class StoredProfile
  {    
    private string name;
    private IProfile profile;

    public StoredProfile(string name, IProfile profile)
    {
      if (name == null || profile == null)
      {
        throw new ArgumentNullException();
      }

      this.name = name;
      this.profile = profile;
    }

    public string Name
    {
      get
      {
        return name;
      }
    }

    public IProfile Profile
    {
      get
      {
        return profile;
      }
    }    

    public override string ToString()
    {
      return Name;
    }

  }
}
