using System;

namespace zenmeVel.ModuleInterface.Classes.Support
{
    /// <summary>
    /// a DateTime that is a DateTime or a NULL VALUE(which does not exist in c#)
    /// </summary>
    public class ExtendedDateTime
    {
        /// <summary>
        /// date time value
        /// </summary>
        private DateTime dt;

        /// <summary>
        /// defines if the date time is a valid one or null
        /// </summary>
        private bool isValidDateTime = false;

        /// <summary>
        /// create an extended data time
        /// </summary>
        /// <param name="dt">date time value to use</param>
        public ExtendedDateTime(DateTime dt)
        {
            // The valid flag marks a real date, so DateTime.MinValue can be stored as a date and
            // is not taken for the null value.
            this.dt = dt;
            this.isValidDateTime = true;
        }

        /// <summary>
        /// create a extended date time with null value
        /// </summary>
        public ExtendedDateTime()
        {
            // dt keeps its default value here; GetDateTime checks the flag and never hands that
            // default out as a date.
            this.isValidDateTime = false;
        }

        /// <summary>
        /// get the date time of this class
        /// </summary>
        /// <returns>the date time ot this class or null if the extended date time is a null value</returns>
        public DateTime? GetDateTime()
        {
            if (this.isValidDateTime)
            {
                return dt;
            }
            return null;
        }

        /// <summary>
        /// determine if this class is null or a valid data time
        /// </summary>
        public bool IsValidDateTime
        {
            get
            {
                return this.isValidDateTime;
            }
        }

        /// <summary>
        /// true if the objects are equal
        /// </summary>
        /// <param name="obj">extended date time object to compare with</param>
        /// <returns>true if the values are equal</returns>
        public override bool Equals(object obj)
        {
            // A null argument also fails this check, so comparing with null returns false.
            if (!(obj is ExtendedDateTime))
                return false;

            ExtendedDateTime dt2 = (obj as ExtendedDateTime);
            // Two null values are equal because both give an empty DateTime? that compares equal.
            // GetHashCode is not overridden, so these objects should not be used as keys in hashed
            // collections.
            return (dt2.IsValidDateTime == this.IsValidDateTime && dt2.GetDateTime().Equals(this.GetDateTime()));
        }
    }
}
