/*
 * Converts one row of values in place into the managed types of the destination columns, following
 * the rules of a ConverterProfile. The constructor maps each destination column type to one
 * private conversion method and stores these as delegates in an array indexed like the row.
 * Convert then checks the row length, unwraps valid ExtendedDateTime values into DateTime and
 * calls the delegate for each cell. Every conversion method takes the cell by reference and leaves
 * null and values already of the target type alone. Otherwise it starts from a default chosen by
 * the profile's Default mode and overwrites it only when the source value can be represented. The
 * narrow integer and float targets reuse the long, ulong and double conversions and then
 * range-check the result, while the char, date and numeric paths share NumberToChar,
 * NumberToDateTime and the TryCast helpers that widen boxed integer and floating values.
 */
using zenmeVel.dbEngine.Profiles;
using zenmeVel.ModuleInterface.Classes.Support;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace zenmeVel.dbEngine.CopyProcess
{
    /// <summary>
    /// Provides the convert system for a set of data, from the source set of data to the destination set of data.
    /// This convert system works based on a profile wich specifies how should each set of data should be converted.
    /// </summary>
    public class Converter
    {
        /// <summary>
        /// The destination column types the converter array was built from, one entry per column,
        /// in the same order as the row passed to Convert.
        /// </summary>
        private ReadOnlyCollection<Type> destinationColumnTypes;
        /// <summary>
        /// One conversion delegate per destination column; cell i of a row is always converted by
        /// converter[i], so the array length is the row length Convert demands.
        /// </summary>
        private ConvertTo[] converter;
        /// <summary>
        /// Read at every conversion call for defaults, cultures, formats, bool strings and number
        /// representations; it is assigned only in the constructor.
        /// </summary>
        private ConverterProfile converterProfile;
        /// <summary>
        /// Chooses, for DateTime columns, between ConvertToExtendedDateTime, which keeps
        /// ExtendedDateTime values and turns zero-like inputs into one, and ConvertToDateTime.
        /// </summary>
        private bool destinationSupportsExtendedDateTime;

        /// <summary>
        /// Creates a new instance of Converter.
        /// </summary>
        /// <param name="destinationColumnTypes">An array of destination column types (managed). Strings are accepted.</param>
        /// <param name="converterProfile">The profile to be used.</param>
        public Converter(ReadOnlyCollection<Type> destinationColumnTypes, ConverterProfile converterProfile, bool destinationSupportsExtendedDateTime)
        {
            // Both arguments are required; a null for either throws ArgumentNullException without
            // naming the parameter.
            if (destinationColumnTypes == null || converterProfile == null)
                throw new ArgumentNullException();

            // The flag has to be stored before the loop below, because GetConverter reads it to
            // pick the DateTime converter; if it were set afterwards the field would still be
            // false and DateTime columns would always get ConvertToDateTime.
            this.destinationSupportsExtendedDateTime = destinationSupportsExtendedDateTime;

            this.destinationColumnTypes = destinationColumnTypes;
            // Each column's delegate is chosen once here, so Convert only has to index this array
            // for every cell of every row.
            converter = new ConvertTo[destinationColumnTypes.Count];
            for (int i = 0; i < destinationColumnTypes.Count; i++)
                converter[i] = GetConverter(destinationColumnTypes[i]);

            // GetConverter does not read the profile, so assigning it after the loop is enough;
            // the delegates read it only when they are invoked.
            this.converterProfile = converterProfile;
        }

        //Creates a convert method, based on the given destination data type
        private ConvertTo GetConverter(Type type)
        {
            // Compares the exact type with each supported system type in turn and returns the
            // method that converts into it. Int64 and UInt64 map straight to ConvertToNumber and
            // ConvertToUnsignedNumber, which the narrower integer converters also build on.
            // TimeSpan and byte[] columns get NoConversion, so their cells pass through unchanged.
            // Every type not listed, such as a Nullable<int> or an enum type, is treated as a
            // string column.
            if (type.Equals(Type.GetType("System.Boolean")))
                return ConvertToBool;
            else if (type.Equals(Type.GetType("System.Byte")))
                return ConvertToByte;
            else if (type.Equals(Type.GetType("System.Char")))
                return ConvertToChar;
            #region #####DATE AND TIME TYPES#####
            else if (type.Equals(Type.GetType("System.DateTime")))
                if (destinationSupportsExtendedDateTime)
                    return ConvertToExtendedDateTime;
                else
                    return ConvertToDateTime;
            #endregion
            else if (type.Equals(Type.GetType("System.Decimal")))
                return ConvertToDecimal;
            else if (type.Equals(Type.GetType("System.Double")))
                return ConvertToDouble;
            else if (type.Equals(Type.GetType("System.Int16")))
                return ConvertToInt16;
            else if (type.Equals(Type.GetType("System.Int32")))
                return ConvertToInt32;
            else if (type.Equals(Type.GetType("System.Int64")))
                return ConvertToNumber;
            else if (type.Equals(Type.GetType("System.SByte")))
                return ConvertToSByte;
            else if (type.Equals(Type.GetType("System.Single")))
                return ConvertToSingle;
            else if (type.Equals(Type.GetType("System.String")))
                return ConvertToString;
            #region #####DATE AND TIME TYPES#####
            else if (type.Equals(Type.GetType("System.TimeSpan")))
                return NoConversion;
            #endregion
            else if (type.Equals(Type.GetType("System.UInt16")))
                return ConvertToUInt16;
            else if (type.Equals(Type.GetType("System.UInt32")))
                return ConvertToUInt32;
            else if (type.Equals(Type.GetType("System.UInt64")))
                return ConvertToUnsignedNumber;
            else if (type.Equals(Type.GetType("System.Guid")))
                return ConvertToGuid;
            else if (type.Equals(Type.GetType("System.Byte[]")))
                return NoConversion;
            else
                return ConvertToString;
        }

        /// <summary>
        /// Converts the given set of data.
        /// </summary>
        /// <param name="data">The data to be converted. It should be the same lenght as the destinationColumnTypes array.</param>
        public void Convert(ref object[] data)
        {
            // A row must have exactly one cell per destination column; any other length throws
            // ArgumentException with no message, and a null row throws NullReferenceException when
            // its Length is read.
            if (data.Length != converter.Length)
                throw new ArgumentException();

            for (int i = 0; i < data.Length; i++)
            {
                // Valid ExtendedDateTime cells are unwrapped to DateTime before the column
                // converter runs, so converters only ever see ExtendedDateTime values that are not
                // valid dates. This is why the numeric converters map them to zero and
                // ConvertToString writes a zeroed date.
                if (data[i] is ExtendedDateTime && ((ExtendedDateTime)data[i]).IsValidDateTime)
                    data[i] = ((ExtendedDateTime)data[i]).GetDateTime().Value; //convert EDT to DT if valid
                // The array element itself is passed by reference, so the converter's assignment
                // replaces the value inside the caller's row.
                converter[i].Invoke(ref data[i]);
            }
        }


        /// <summary>
        /// Signature shared by all conversion methods: the cell is read and then overwritten
        /// through the ref parameter instead of being returned.
        /// </summary>
        private delegate void ConvertTo(ref object data);
        
        //do not perform conversion
        private void NoConversion(ref object data)
        {
            
        }

        #region #####BOOL#####
        /// <summary>
        /// Converts a cell to bool. Signed and floating numbers count as true when positive,
        /// unsigned ones when non-zero, and chars and strings follow the rules below. Anything
        /// else, including DBNull, DateTime and Guid, becomes the default, which in
        /// UserDefaultDBDefault mode is BoolConverterProfile.Default instead of the number default
        /// used elsewhere.
        /// </summary>
        private void ConvertToBool(ref object data)
        {
            if (data == null || data is bool)
                return;

            object newData = DBNull.Value;
            GetDefault(ref newData, converterProfile.BoolConverterProfile.Default);
            // Signed integers compare with zero, so -1 becomes false and 5 becomes true.
            long? int64 = TryCastToInt64(ref data);
            if (int64 != null)
                newData = (TryCastToInt64(ref data).Value > 0);
            else
            {
                // Unsigned integers cannot be negative, so any non-zero value, such as a byte of
                // 1, is true.
                ulong? uint64 = TryCastToUInt64(ref data);
                if (uint64 != null)
                    newData = (TryCastToUInt64(ref data).Value != 0);
                else
                {
                    // double and float use the same positive test; NaN compares false and so
                    // becomes false.
                    double? _double = TryCastToDouble(ref data);
                    if (_double != null)
                        newData = (TryCastToDouble(ref data).Value > 0);
                    else if (data is decimal)
                        newData = ((decimal)data > 0);
                    else if (data is char)
                    {
                        // A digit char is judged by its numeric value, so '0' is false and '7' is
                        // true; any other char is true unless it is the NUL char.
                        if (char.IsDigit((char)data))
                            newData = (char.GetNumericValue((char)data) > 0);
                        else
                            newData = ((char)data > '\0');
                    }
                    else if (data is string && ((string)data).Length == 1 || data is char)
                    {
                        // A one-character string is matched by its character against the first
                        // character of each True and False entry, so "Y" can match a pair whose
                        // True string is "Yes".
                        char compareChar;
                        if (data is string)
                            compareChar = ((string)data)[0];
                        else
                            compareChar = (char)data;

                        // Pairs are tried in enumerator order, and within a pair True before
                        // False; the first hit wins, and with no hit the default stays.
                        foreach(var s in converterProfile.BoolConverterProfile.GetBoolStringEnumerator())
                        {
                            if (s.True.Length >= 1 && s.True[0] == compareChar)
                            {
                                newData = true;
                                break;
                            }
                            else if (s.False.Length >= 1 && s.False[0] == compareChar)
                            {
                                newData = false;
                                break;
                            }
                        }
                    }
                    else if (data is string)
                    {
                        // Strings of any other length need an exact, case-sensitive match with a
                        // whole True or False entry, so "yes" does not match "Yes".
                        foreach (var s in converterProfile.BoolConverterProfile.GetBoolStringEnumerator())
                        {
                            if (s.True == (string)data)
                            {
                                newData = true;
                                break;
                            }
                            else if (s.False == (string)data)
                            {
                                newData = false;
                                break;
                            }
                        }
                    }
                }
            }

            // newData still holds the default when no rule above matched.
            data = newData;
        }
        #endregion

        #region #####CHAR#####
        /// <summary>
        /// Converts a cell to char, starting from the plain default (null in Null mode, DBNull
        /// otherwise), since char has no profile default. bool takes the first character of the
        /// default True or False string, integers and floating values go through NumberToChar,
        /// strings give their first character, and other kinds such as DateTime or Guid keep the
        /// default.
        /// </summary>
        private void ConvertToChar(ref object data)
        {
            if (data == null || data is char)
                return;

            object newData = DBNull.Value;
            GetDefault(ref newData);

            // The pair must exist and both of its strings must be non-empty, otherwise the bool
            // keeps the default.
            if (data is bool)
            {
                BoolConverterProfile.BoolStringPair boolStringPair = converterProfile.BoolConverterProfile.DefaultBoolStringPair;
                if (boolStringPair != null && boolStringPair.False.Length > 0 && boolStringPair.True.Length > 0)
                    newData = (bool)data ? boolStringPair.True[0] : boolStringPair.False[0];
            }
            else
            {
                long? int64 = TryCastToInt64(ref data);
                if (int64 != null)
                    NumberToChar(ref newData, TryCastToInt64(ref data).Value);
                else
                {
                    ulong? uint64 = TryCastToUInt64(ref data);
                    if (uint64 != null)
                    {
                        ulong newUInt64 = TryCastToUInt64(ref data).Value;
                        // ulong values above long.MaxValue are clamped to it before NumberToChar;
                        // since only 0 to 65535 can produce a char, such large values keep the
                        // default either way.
                        if (newUInt64 > 9223372036854775807)
                            newUInt64 = 9223372036854775807;
                        NumberToChar(ref newData, (long)newUInt64);
                    }
                    else
                    {
                        double? _double = TryCastToDouble(ref data);
                        if (_double != null)
                        {
                            // Fractions are floored rather than rounded, so 65.9 gives 65 ('A' in
                            // code-unit mode) and -0.5 gives -1, which NumberToChar rejects; the
                            // strict range test keeps the cast to long within bounds.
                            double newdouble = Math.Floor(TryCastToDouble(ref data).Value);
                            if (newdouble > -9.2233720368547758E+18 && newdouble < 9.2233720368547758E+18)
                                NumberToChar(ref newData, (long)newdouble);
                        }
                        else if (data is decimal)
                        {
                            // decimal is floored the same way and must lie strictly inside the
                            // long range before the cast.
                            decimal newdecimal = Math.Floor((decimal)data);
                            if (newdecimal > long.MinValue && newdecimal < long.MaxValue)
                                NumberToChar(ref newData, (long)newdecimal);
                        }
                        else if (data is string)
                        {
                            // A string gives its first character, so "abc" becomes 'a'; a string
                            // with no characters becomes '\0' rather than the default.
                            if (((string)data).Length > 0)
                                newData = ((string)data)[0];
                            else
                                newData = '\0';
                        }
                    }
                }
            }
            data = newData;
        }

        //Converts a number to char based on the given profile.
        private void NumberToChar(ref object newData, long number)
        {
            // With ConvertNumber set, only 0 to 9 convert, to the matching digit character, so 7
            // becomes '7' while 12 leaves the default in place.
            if (converterProfile.CharConverterProfile.ConvertNumber)//if convert to single num
            {
                if (number >= 0 && number <= 9)
                    newData = number.ToString()[0];
            }
            else //to unicode equivalent
            {
                // Otherwise the number is taken as a UTF-16 code unit, so 65 becomes 'A'; values
                // outside 0 to 65535 leave newData unchanged.
                if (number >= 0 && number <= 65535)
                    newData = System.Convert.ToChar(number);
            }
        }
        #endregion

        #region #####INT TYPES#####
        /// <summary>
        /// Narrow signed targets reuse ConvertToNumber and then range-check the long it yields. For
        /// sbyte, 100 is kept, while 300 or -200 is replaced by the profile's number default cast
        /// to sbyte, or by null or DBNull depending on the Default mode.
        /// </summary>
        private void ConvertToSByte(ref object data)
        {
            if (data == null || data is sbyte)
                return;

            // After this call data is a long, null or DBNull, so the long unboxing below is valid
            // once null and DBNull have returned.
            ConvertToNumber(ref data);
            if (data == null || data == DBNull.Value)
                return;

            if ((long)data < sbyte.MinValue || (long)data > sbyte.MaxValue)
            {
                GetDefault(ref data, (sbyte)converterProfile.NumberConverterProfile.DefaultUnsigned);
                return;
            }

            data = (sbyte)((long)data);
        }

        /// <summary>
        /// Same path as ConvertToSByte with the short range of -32768 to 32767; 40000 falls back to
        /// the default.
        /// </summary>
        private void ConvertToInt16(ref object data)
        {
            if (data == null || data is short)
                return;

            ConvertToNumber(ref data);
            if (data == null || data == DBNull.Value)
                return;

            if ((long)data < short.MinValue || (long)data > short.MaxValue)
            {
                GetDefault(ref data, (short)converterProfile.NumberConverterProfile.DefaultUnsigned);
                return;
            }

            data = (short)((long)data);
        }

        /// <summary>
        /// Same path with the int range; a long such as 3000000000 falls back to the default.
        /// </summary>
        private void ConvertToInt32(ref object data)
        {
            if (data == null || data is int)
                return;

            ConvertToNumber(ref data);
            if (data == null || data == DBNull.Value)
                return;

            if ((long)data < int.MinValue || (long)data > int.MaxValue)
            {
                GetDefault(ref data, (int)converterProfile.NumberConverterProfile.DefaultUnsigned);
                return;
            }

            data = (int)((long)data);
        }

        /// <summary>
        /// Converts a cell to long; it is the base for every signed integer column and for the
        /// number steps in the DateTime converters. It starts from the profile's number default
        /// cast to long and replaces it only when the source fits. The source kinds are tried in
        /// turn: bool, signed integers, unsigned integers, floating values, decimal, char,
        /// DateTime, invalid ExtendedDateTime, string and TimeSpan. DBNull, Guid, byte[] and other
        /// kinds keep the default.
        /// </summary>
        private void ConvertToNumber(ref object data)
        {
            if (data == null || data is long)
                return;

            object newData = DBNull.Value;
            GetDefault(ref newData, (long)converterProfile.NumberConverterProfile.DefaultUnsigned);

            // true becomes 1 and false becomes 0.
            if (data is bool)
                newData = (long)((bool)data ? 1 : 0);
            else
            {
                long? int64 = TryCastToInt64(ref data);
                if (int64 != null)
                    newData = TryCastToInt64(ref data).Value;
                else
                {
                    // ulong values above long.MaxValue, such as ulong.MaxValue, keep the default
                    // instead of wrapping to a negative long.
                    ulong? uint64 = TryCastToUInt64(ref data);
                    if (uint64 != null)
                    {
                        ulong newUInt64 = TryCastToUInt64(ref data).Value;
                        if (newUInt64 <= 9223372036854775807)
                            newData = (long)newUInt64;
                    }
                    else
                    {
                        double? _double = TryCastToDouble(ref data);
                        if (_double != null)
                        {
                            double newDouble = TryCastToDouble(ref data).Value;
                            // Math.Round without a mode rounds halves to the even neighbour, so
                            // 2.5 gives 2, 3.5 gives 4 and -2.5 gives -2.
                            newDouble = System.Math.Round(newDouble); //C# default
                            if (newDouble <= 9.2233720368547758E+18 && newDouble >= -9.2233720368547758E+18)
                                newData = (long)newDouble;
                        }
                        else if (data is decimal)
                        {
                            // decimal uses the same to-even rounding and is kept only when the
                            // result lies within the long range.
                            decimal newDecimal = Math.Round((decimal)data);
                            if (newDecimal <= long.MaxValue && newDecimal >= long.MinValue)
                                newData = (long)newDecimal;
                        }
                        else if (data is char)
                        {
                            // With ConvertNumber set, a digit char becomes its value, so '7' gives
                            // 7; char.IsDigit also accepts other Unicode decimal digits, which
                            // give their own values, and a non-digit keeps the default. In
                            // code-unit mode 'A' gives 65.
                            if (converterProfile.CharConverterProfile.ConvertNumber)
                            {
                                if (char.IsDigit((char)data))
                                {
                                    double numericValue = char.GetNumericValue((char)data);
                                    if (numericValue >= 0)
                                        newData = (long)numericValue;
                                }
                            }
                            else//if to unicode equivalent
                                newData = (long)(char)data;
                        }
                        #region #####DATE AND TIME TYPES#####
                        else if (data is DateTime)
                        {
                            // The Timestamp representation counts whole seconds since
                            // 1970-01-01; dates before 1970 keep the default.
                            if (converterProfile.DateTimeConverterProfile.NumberRepresentation == DateTimeConverterProfile.DTNumberRepresentation.Timestamp)
                            {
                                DateTime basis = new DateTime(1970, 1, 1);
                                if ((DateTime)data >= basis)//starts with 1970
                                {
                                    TimeSpan ts = (DateTime)data - basis;
                                    newData = (long)ts.TotalSeconds;
                                }
                            }
                            else if (converterProfile.DateTimeConverterProfile.NumberRepresentation == DateTimeConverterProfile.DTNumberRepresentation.Flat)
                            {
                                // Flat packs the parts as the decimal digits yyyyMMddHHmmss:
                                // Year*100+Month, then each step shifts two digits left and adds
                                // the next part, so 1970-01-01 00:00:00 gives 19700101000000.
                                // Milliseconds are dropped.
                                newData = (long)(((DateTime)data).Year * 100 + ((DateTime)data).Month);
                                newData = (long)newData * 100L + ((DateTime)data).Day;
                                newData = (long)newData * 100L + ((DateTime)data).Hour;
                                newData = (long)newData * 100L + ((DateTime)data).Minute;
                                newData = (long)newData * 100L + ((DateTime)data).Second;
                            }
                        }
                        else if (data is ExtendedDateTime)
                            newData = (long)0;//invalid datetime
                        #endregion
                        else if (data is string)
                        {
                            long tempValue = 0;
                            // NumberStyles.Number accepts surrounding white space, a sign and the
                            // input culture's thousands separators, so "1,234" gives 1234 under a
                            // culture whose group separator is the comma; exponents are rejected
                            // and a failed parse keeps the default.
                            if (long.TryParse((string)data, System.Globalization.NumberStyles.Number, converterProfile.NumberConverterProfile.InputCulture, out tempValue))
                                newData = tempValue;
                        }
                        #region #####DATE AND TIME TYPES#####
                        else if (data is TimeSpan)
                        {
                            // The TimeSpan Seconds representation means whole seconds; TotalSeconds is truncated
                            // by the cast, so 90.7 seconds gives 90.
                            if (converterProfile.DateTimeConverterProfile.TimespanNumberRepresentation == DateTimeConverterProfile.TSNumberRepresentation.Seconds)
                            {
                                TimeSpan ts = (TimeSpan)data;
                                double dblSeconds = ts.TotalSeconds;
                                // Only an upper bound is checked, so negative durations convert to
                                // negative whole seconds.
                                if (dblSeconds <= 9.2233720368547758E+18)
                                    newData = (long)dblSeconds;
                            }
                            else if (converterProfile.DateTimeConverterProfile.TimespanNumberRepresentation == DateTimeConverterProfile.TSNumberRepresentation.Miliseconds)
                            {
                                // Milliseconds are truncated the same way, so a TotalMilliseconds
                                // of 1.5 gives 1.
                                double dblMiliseconds = ((TimeSpan)data).TotalMilliseconds;
                                if (dblMiliseconds <= 9.2233720368547758E+18)
                                    newData = (long)dblMiliseconds;
                            }
                        }
                        #endregion
                    }
                }
            }
            data = newData;
        }
        #endregion

        #region #####UINT TYPES#####
        /// <summary>
        /// Narrow unsigned targets reuse ConvertToUnsignedNumber, where negative sources already
        /// become the default, and then check only the upper bound: 255 is kept as a byte and 256
        /// falls back to the default.
        /// </summary>
        private void ConvertToByte(ref object data)
        {
            if (data == null || data is byte)
                return;

            ConvertToUnsignedNumber(ref data);

            if (data == null || data == DBNull.Value)
                return;

            // Unboxing as ulong is valid because ConvertToUnsignedNumber leaves a ulong here once
            // null and DBNull have returned.
            if ((ulong)data > byte.MaxValue)
            {
                GetDefault(ref data, converterProfile.NumberConverterProfile.DefaultUnsigned);
                return;
            }

            data = (byte)(ulong)data;
        }

        /// <summary>
        /// Same path as ConvertToByte with the ushort limit of 65535.
        /// </summary>
        private void ConvertToUInt16(ref object data)
        {
            if (data == null || data is ushort)
                return;

            ConvertToUnsignedNumber(ref data);

            if (data == null || data == DBNull.Value)
                return;

            if ((ulong)data > ushort.MaxValue)
            {
                GetDefault(ref data, (ushort)converterProfile.NumberConverterProfile.DefaultUnsigned);
                return;
            }

            data = (ushort)(ulong)data;
        }

        /// <summary>
        /// Same path with the uint limit of 4294967295; 4294967296 falls back to the default.
        /// </summary>
        private void ConvertToUInt32(ref object data)
        {
            if (data == null || data is uint)
                return;

            ConvertToUnsignedNumber(ref data);

            if (data == null || data == DBNull.Value)
                return;

            if ((ulong)data > uint.MaxValue)
            {
                GetDefault(ref data, (uint)converterProfile.NumberConverterProfile.DefaultUnsigned);
                return;
            }

            data = (uint)(ulong)data;
        }

        /// <summary>
        /// Converts a cell to ulong for all unsigned integer columns, mirroring ConvertToNumber;
        /// the profile's number default cast to ulong stays whenever the source is negative, too
        /// large, unparsable or of an unsupported kind, DBNull included.
        /// </summary>
        private void ConvertToUnsignedNumber(ref object data)
        {
            if (data == null || data is ulong)
                return;

            object newData = DBNull.Value;
            GetDefault(ref newData, (ulong)converterProfile.NumberConverterProfile.DefaultUnsigned);

            if (data is bool)
                newData = (ulong)((bool)data ? 1 : 0);
            else
            {
                long? int64 = TryCastToInt64(ref data);
                if (int64 != null)
                {
                    long newInt64 = TryCastToInt64(ref data).Value;
                    // Negative signed values, such as -1, keep the default rather than wrapping to
                    // a large ulong.
                    if (newInt64 >= 0)
                        newData = (ulong)newInt64;
                }
                else
                {
                    ulong? uint64 = TryCastToUInt64(ref data);
                    if (uint64 != null)
                        newData = TryCastToUInt64(ref data).Value;
                    else
                    {
                        double? _double = TryCastToDouble(ref data);
                        if (_double != null)
                        {
                            double newDouble = TryCastToDouble(ref data).Value;
                            newDouble = System.Math.Round(newDouble); //C# default
                            // Rounding is to even as in ConvertToNumber, so -0.4 rounds to zero
                            // and is accepted, while -0.6 rounds to -1 and keeps the default.
                            if (newDouble >= 0 && newDouble <= 1.8446744073709552E+19)
                                newData = (ulong)newDouble;
                        }
                        else if (data is decimal)
                        {
                            decimal newDecimal = Math.Round((decimal)data);
                            if (newDecimal >= 0 && newDecimal <= ulong.MaxValue)
                                newData = (ulong)newDecimal;
                        }
                        else if (data is char)
                        {
                            if (converterProfile.CharConverterProfile.ConvertNumber)
                            {
                                if (char.IsDigit((char)data))
                                {
                                    double numericValue = char.GetNumericValue((char)data);
                                    if (numericValue >= 0)
                                        newData = (ulong)numericValue;
                                }
                            }
                            else//if to unicode equivalent
                                newData = (ulong)(char)data;
                        }
                        #region #####DATE AND TIME TYPES#####
                        else if (data is DateTime)
                        {
                            // Timestamp and Flat follow the same rules as in ConvertToNumber, with
                            // ulong arithmetic; dates before 1970 keep the default under
                            // Timestamp.
                            if (converterProfile.DateTimeConverterProfile.NumberRepresentation == DateTimeConverterProfile.DTNumberRepresentation.Timestamp)
                            {
                                DateTime basis = new DateTime(1970, 1, 1);
                                if ((DateTime)data >= basis)//starts with 1970
                                {
                                    TimeSpan ts = (DateTime)data - basis;
                                    newData = (ulong)ts.TotalSeconds;
                                }
                            }
                            else if (converterProfile.DateTimeConverterProfile.NumberRepresentation == DateTimeConverterProfile.DTNumberRepresentation.Flat)
                            {
                                newData = (ulong)(((DateTime)data).Year * 100 + ((DateTime)data).Month);
                                newData = (ulong)newData * 100ul + (ulong)((DateTime)data).Day;
                                newData = (ulong)newData * 100ul + (ulong)((DateTime)data).Hour;
                                newData = (ulong)newData * 100ul + (ulong)((DateTime)data).Minute;
                                newData = (ulong)newData * 100ul + (ulong)((DateTime)data).Second;
                            }
                        }
                        else if (data is ExtendedDateTime)
                            newData = (ulong)0;//invalid datetime
                        #endregion
                        else if (data is string)
                        {
                            ulong tempValue = 0;
                            // ulong.TryParse allows a sign but fails for a negative value such as
                            // "-5", which therefore keeps the default.
                            if (ulong.TryParse((string)data, System.Globalization.NumberStyles.Number, converterProfile.NumberConverterProfile.InputCulture, out tempValue))
                                newData = tempValue;
                        }
                        #region #####DATE AND TIME TYPES#####
                        else if (data is TimeSpan)
                        {
                            if (converterProfile.DateTimeConverterProfile.TimespanNumberRepresentation == DateTimeConverterProfile.TSNumberRepresentation.Seconds)
                            {
                                TimeSpan ts = (TimeSpan)data;
                                double dblSeconds = ts.TotalSeconds;
                                // Negative durations keep the default; the upper bound is the
                                // ulong range expressed as a double.
                                if (dblSeconds >= 0 && dblSeconds <= 1.8446744073709552E+19)
                                    newData = (ulong)dblSeconds;
                            }
                            else if (converterProfile.DateTimeConverterProfile.TimespanNumberRepresentation == DateTimeConverterProfile.TSNumberRepresentation.Miliseconds)
                            {
                                double dblMiliseconds = ((TimeSpan)data).TotalMilliseconds;
                                if (dblMiliseconds >= 0 && dblMiliseconds <= 1.8446744073709552E+19)
                                    newData = (ulong)dblMiliseconds;
                            }
                        }
                        #endregion
                    }
                }
            }
            data = newData;
        }

        #endregion

        #region #####DECIMAL TYPES#####
        /// <summary>
        /// float reuses ConvertToDouble and then range-checks: values beyond ±float.MaxValue,
        /// including infinities, fall back to the default, while the cast below rounds to the
        /// nearest float, so precision beyond about seven digits is lost. NaN fails both
        /// comparisons and is kept as float NaN.
        /// </summary>
        private void ConvertToSingle(ref object data)
        {
            if (data == null || data is float)
                return;

            ConvertToDouble(ref data);
            if (data == null || data == DBNull.Value)
                return;

            if ((double)data < float.MinValue || (double)data > float.MaxValue)
            {
                GetDefault(ref data, (float)converterProfile.NumberConverterProfile.DefaultUnsigned);
                return;
            }

            data = (float)((double)data);
        }

        /// <summary>
        /// Converts a cell to double along the same source kinds as ConvertToNumber, but without
        /// rounding or range checks. Fractions are kept, and long or ulong values above 2^53 may
        /// lose their lowest digits.
        /// </summary>
        private void ConvertToDouble(ref object data)
        {
            if (data == null || data is double)
                return;

            object newData = DBNull.Value;
            GetDefault(ref newData, (double)converterProfile.NumberConverterProfile.DefaultUnsigned);

            if (data is bool)
                newData = (double)((bool)data ? 1 : 0);
            else
            {
                long? int64 = TryCastToInt64(ref data);
                if (int64 != null)
                    newData = (double)TryCastToInt64(ref data).Value;
                else
                {
                    ulong? uint64 = TryCastToUInt64(ref data);
                    if (uint64 != null)
                        newData = (double)TryCastToUInt64(ref data).Value;
                    else
                    {
                        // float widens exactly to double here.
                        double? _double = TryCastToDouble(ref data);
                        if (_double != null)
                            newData = (double)TryCastToDouble(ref data).Value;
                        else if (data is decimal)
                            newData = (double)(double)(decimal)data; //loss
                        else if (data is char)
                        {
                            if (converterProfile.CharConverterProfile.ConvertNumber)
                            {
                                if (char.IsDigit((char)data))
                                {
                                    double numericValue = char.GetNumericValue((char)data);
                                    if (numericValue >= 0)
                                        newData = (double)numericValue;
                                }
                            }
                            else//if to unicode equivalent
                                newData = (double)(char)data;
                        }
                        #region #####DATE AND TIME TYPES#####
                        else if (data is DateTime)
                        {
                            // Timestamp keeps fractional seconds here, because TotalSeconds is not
                            // truncated as it is for the integer targets.
                            if (converterProfile.DateTimeConverterProfile.NumberRepresentation == DateTimeConverterProfile.DTNumberRepresentation.Timestamp)
                            {
                                DateTime basis = new DateTime(1970, 1, 1);
                                if ((DateTime)data >= basis)//starts with 1970
                                {
                                    TimeSpan ts = (DateTime)data - basis;
                                    newData = (double)ts.TotalSeconds;
                                }
                            }
                            else if (converterProfile.DateTimeConverterProfile.NumberRepresentation == DateTimeConverterProfile.DTNumberRepresentation.Flat)
                            {
                                // Flat builds the same yyyyMMddHHmmss digits in two halves: the
                                // date part as yyyyMMdd, shifted six places, plus HHmmss, so the
                                // start of 1970 again gives 19700101000000.
                                newData = (((DateTime)data).Year * 10000.0d);
                                newData = (double)newData + ((DateTime)data).Month * 100;
                                newData = (double)newData + ((DateTime)data).Day;
                                newData = (double)newData * 1000000.0d;
                                newData = (double)newData + ((DateTime)data).Hour * 10000;
                                newData = (double)newData + ((DateTime)data).Minute * 100;
                                newData = (double)newData + ((DateTime)data).Second;
                            }
                        }
                        else if (data is ExtendedDateTime)
                            newData = (double)0;//invalid datetime
                        #endregion
                        else if (data is string)
                        {
                            double tempValue = 0;
                            // NumberStyles.Number allows a decimal point and the input culture's
                            // thousands separators but no exponent, so "1e3" keeps the default
                            // here.
                            if (double.TryParse((string)data, System.Globalization.NumberStyles.Number, converterProfile.NumberConverterProfile.InputCulture, out tempValue))
                                newData = tempValue;
                        }
                        #region #####DATE AND TIME TYPES#####
                        else if (data is TimeSpan)
                        {
                            // TimeSpan values keep their fraction and sign, so 90.7 seconds gives
                            // 90.7.
                            if (converterProfile.DateTimeConverterProfile.TimespanNumberRepresentation == DateTimeConverterProfile.TSNumberRepresentation.Seconds)
                            {
                                TimeSpan ts = (TimeSpan)data;
                                newData = (double)ts.TotalSeconds;
                            }
                            else if (converterProfile.DateTimeConverterProfile.TimespanNumberRepresentation == DateTimeConverterProfile.TSNumberRepresentation.Miliseconds)
                            {
                                newData = (double)((TimeSpan)data).TotalMilliseconds;
                            }
                        }
                        #endregion
                    }
                }
            }

            data = newData;
        }

        /// <summary>
        /// Converts a cell to decimal along the same source kinds; the decimal case itself has
        /// already returned at the top, and DBNull and unsupported kinds keep the number default
        /// cast to decimal.
        /// </summary>
        private void ConvertToDecimal(ref object data)
        {
            if (data == null || data is decimal)
                return;

            object newData = DBNull.Value;
            GetDefault(ref newData, (decimal)converterProfile.NumberConverterProfile.DefaultUnsigned);

            if (data is bool)
                newData = (decimal)((bool)data ? 1 : 0);
            else
            {
                long? int64 = TryCastToInt64(ref data);
                if (int64 != null)
                    newData = (decimal)TryCastToInt64(ref data).Value;
                else
                {
                    ulong? uint64 = TryCastToUInt64(ref data);
                    if (uint64 != null)
                        newData = (decimal)TryCastToUInt64(ref data).Value;
                    else
                    {
                        double? _double = TryCastToDouble(ref data);
                        if (_double != null)
                        {
                            // Convert.ToDecimal throws for NaN, infinities and magnitudes beyond
                            // the decimal range; the empty catch then leaves the default in
                            // newData.
                            try
                            {
                                newData = System.Convert.ToDecimal((double)TryCastToDouble(ref data).Value);
                            }
                            catch
                            {
                            }
                        }
                        else if (data is char)
                        {
                            if (converterProfile.CharConverterProfile.ConvertNumber)
                            {
                                if (char.IsDigit((char)data))
                                {
                                    double numericValue = char.GetNumericValue((char)data);
                                    if (numericValue >= 0)
                                        newData = (decimal)(double)numericValue;
                                }
                            }
                            else//if to unicode equivalent
                                newData = (decimal)(char)data;
                        }
                        #region #####DATE AND TIME TYPES#####
                        else if (data is DateTime)
                        {
                            if (converterProfile.DateTimeConverterProfile.NumberRepresentation == DateTimeConverterProfile.DTNumberRepresentation.Timestamp)
                            {
                                DateTime basis = new DateTime(1970, 1, 1);
                                if ((DateTime)data >= basis)//starts with 1970
                                {
                                    TimeSpan ts = (DateTime)data - basis;
                                    newData = (decimal)(double)ts.TotalSeconds;
                                }
                            }
                            else if (converterProfile.DateTimeConverterProfile.NumberRepresentation == DateTimeConverterProfile.DTNumberRepresentation.Flat)
                            {
                                // Flat uses the same two-half layout as ConvertToDouble, but in
                                // exact decimal arithmetic.
                                newData = (((DateTime)data).Year * 10000m);
                                newData = (decimal)newData + ((DateTime)data).Month * 100;
                                newData = (decimal)newData + ((DateTime)data).Day;
                                newData = (decimal)newData * 1000000m;
                                newData = (decimal)newData + ((DateTime)data).Hour * 10000;
                                newData = (decimal)newData + ((DateTime)data).Minute * 100;
                                newData = (decimal)newData + ((DateTime)data).Second;
                            }
                        }
                        else if (data is ExtendedDateTime)
                            newData = (decimal)0;//invalid datetime
                        #endregion
                        else if (data is string)
                        {
                            decimal tempValue = 0;
                            // Unlike the other numeric parsers this one uses NumberStyles.Any,
                            // which also accepts exponents, currency symbols and parentheses for
                            // negatives, so "1e3" gives 1000.
                            if (decimal.TryParse((string)data, System.Globalization.NumberStyles.Any, converterProfile.NumberConverterProfile.InputCulture, out tempValue))
                                newData = tempValue;
                        }
                        #region #####DATE AND TIME TYPES#####
                        else if (data is TimeSpan)
                        {
                            // TimeSpan is converted through double, so its fractional part is
                            // kept.
                            if (converterProfile.DateTimeConverterProfile.TimespanNumberRepresentation == DateTimeConverterProfile.TSNumberRepresentation.Seconds)
                            {
                                TimeSpan ts = (TimeSpan)data;
                                newData = (decimal)(double)ts.TotalSeconds;
                            }
                            else if (converterProfile.DateTimeConverterProfile.TimespanNumberRepresentation == DateTimeConverterProfile.TSNumberRepresentation.Miliseconds)
                            {
                                newData = (decimal)(double)((TimeSpan)data).TotalMilliseconds;
                            }
                        }
                        #endregion
                    }
                }
            }

            data = newData;
        }
        #endregion

        #region #####DATE AND TIME TYPES#####
        /// <summary>
        /// Converts a cell to DateTime starting from the plain default. Valid ExtendedDateTime
        /// values unwrap, numbers become long and go through NumberToDateTime under the profile's
        /// number representation, and strings are parsed with the profile's format or culture. A
        /// TimeSpan reuses its ticks, so one hour becomes DateTime.MinValue plus one hour. bool,
        /// char and Guid keep the default.
        /// </summary>
        private void ConvertToDateTime(ref object data)
        {
            if (data == null || data is DateTime)
                return;

            object newData = DBNull.Value;
            GetDefault(ref newData);

            // An invalid ExtendedDateTime has no DateTime counterpart and keeps the default.
            if (data is ExtendedDateTime)
            {
                if (((ExtendedDateTime)data).IsValidDateTime)
                    newData = ((ExtendedDateTime)data).GetDateTime().Value;
            }
            else
            {
                long? int64 = TryCastToInt64(ref data);
                if (int64 != null)
                    NumberToDateTime(ref newData, TryCastToInt64(ref data).Value);
                else
                {
                    ulong? uint64 = TryCastToUInt64(ref data);
                    if (uint64 != null)
                    {
                        // Unsigned, floating and decimal sources are first normalised to long by
                        // ConvertToNumber, which rounds to even; the is long test skips the date
                        // step when that call produced null or DBNull.
                        object number = TryCastToUInt64(ref data).Value;
                        if ((ulong)number <= 9223372036854775807)
                        {
                            ConvertToNumber(ref number);
                            if (number is long)
                                NumberToDateTime(ref newData, (long)number);
                        }
                    }
                    else
                    {
                        double? _double = TryCastToDouble(ref data);
                        if (_double != null)
                        {
                            object number = TryCastToDouble(ref data).Value;
                            ConvertToNumber(ref number);
                            if (number is long)
                                NumberToDateTime(ref newData, (long)number);
                        }
                        else if (data is decimal)
                        {
                            object number = (decimal)data;
                            ConvertToNumber(ref number);
                            if (number is long)
                                NumberToDateTime(ref newData, (long)number);
                        }
                        else if (data is string)
                        {
                            // With a format set, the whole string must match it exactly in the
                            // input culture; without one, the culture's general parsing rules
                            // apply. A failed parse keeps the default.
                            if (converterProfile.DateTimeConverterProfile.Format != "")
                            {
                                DateTime tempout;
                                if (DateTime.TryParseExact((string)data, converterProfile.DateTimeConverterProfile.Format, converterProfile.DateTimeConverterProfile.InputCulture,
                                                              System.Globalization.DateTimeStyles.None, out tempout))
                                    newData = tempout;
                            }
                            else
                            {
                                DateTime tempout;
                                if (DateTime.TryParse((string)data, converterProfile.DateTimeConverterProfile.InputCulture, System.Globalization.DateTimeStyles.None, out tempout))
                                    newData = tempout;
                            }
                        }
                        else if (data is TimeSpan)
                            newData = new DateTime(((TimeSpan)data).Ticks);
                    }
                }
            }
            data = newData;
        }

        /// <summary>
        /// Used for DateTime columns whose destination accepts ExtendedDateTime. It follows
        /// ConvertToDateTime, but any input that means zero becomes a new ExtendedDateTime instead
        /// of a DateTime or the default: 0, 0.4 after rounding, a zero TimeSpan, or a string
        /// without a digit from 1 to 9.
        /// </summary>
        private void ConvertToExtendedDateTime(ref object data)
        {
            // DateTime and ExtendedDateTime cells are already acceptable to such a destination and
            // pass through unchanged, so an invalid ExtendedDateTime survives here.
            if (data == null || data is ExtendedDateTime || data is DateTime)
                return;

            object newData = DBNull.Value;
            GetDefault(ref newData);

            long? int64 = TryCastToInt64(ref data);
            if (int64 != null)
            {
                long? int64_2 = TryCastToInt64(ref data);
                // Zero maps to an empty ExtendedDateTime; other values, negatives included, go
                // through NumberToDateTime.
                if (int64_2.Value == 0)
                    newData = new ExtendedDateTime();
                else
                    NumberToDateTime(ref newData, TryCastToInt64(ref data).Value);
            }
            else
            {
                ulong? uint64 = TryCastToUInt64(ref data);
                if (uint64 != null)
                {
                    object number = TryCastToUInt64(ref data).Value;
                    if ((ulong)number <= 9223372036854775807)
                    {
                        if ((ulong)number == 0)
                            newData = new ExtendedDateTime();
                        else
                        {
                            ConvertToNumber(ref number);
                            if (number is long)
                                NumberToDateTime(ref newData, (long)number);
                        }
                    }
                }
                else
                {
                    double? _double = TryCastToDouble(ref data);
                    if (_double != null)
                    {
                        object number = TryCastToDouble(ref data).Value;
                        ConvertToNumber(ref number);
                        if (number is long)
                        {
                            if ((long)number == 0)
                                newData = new ExtendedDateTime();
                            else
                                NumberToDateTime(ref newData, (long)number);
                        }
                    }
                    else if (data is decimal)
                    {
                        object number = (decimal)data;
                        ConvertToNumber(ref number);
                        if (number is long)
                        {
                            if ((long)number == 0)
                                newData = new ExtendedDateTime();
                            else
                                NumberToDateTime(ref newData, (long)number);
                        }
                    }
                    else if (data is string)
                    {
                        string stringData = data.ToString();
                        int firstNoneZero = stringData.IndexOfAny(new[] { '1', '2', '3', '4', '5', '6', '7', '8', '9' });
                        // Only the digits 1 to 9 are searched, so a string of zeros and separators
                        // such as "0000-00-00 00:00:00", and also a string without any digits,
                        // becomes an empty ExtendedDateTime before any parsing.
                        if (firstNoneZero == -1) //string had no none-zero digit
                            newData = new ExtendedDateTime();
                        else if (converterProfile.DateTimeConverterProfile.Format != "")
                        {
                            DateTime tempout;
                            if (DateTime.TryParseExact((string)data, converterProfile.DateTimeConverterProfile.Format,
                                converterProfile.DateTimeConverterProfile.InputCulture,System.Globalization.DateTimeStyles.None, out tempout))
                                newData = tempout;
                        }
                        else
                        {
                            DateTime tempout;
                            if (DateTime.TryParse((string)data, converterProfile.DateTimeConverterProfile.InputCulture, System.Globalization.DateTimeStyles.None, out tempout))
                                newData = tempout;
                        }
                    }
                    else if (data is TimeSpan)
                    {
                        // A zero duration is treated as an empty date; any other TimeSpan is added
                        // to DateTime.MinValue as in ConvertToDateTime.
                        TimeSpan ts = (TimeSpan)data;
                        if (ts.Ticks == 0)
                            newData = new ExtendedDateTime();
                        else
                            newData = new DateTime(((TimeSpan)data).Ticks);
                    }
                }
            }
            data = newData;
        }

        /// <summary>
        /// Timestamp means whole seconds since 1970-01-01; the guard keeps number * 10000000
        /// within long, so 86400 becomes 1970-01-02 00:00:00, while zero and negative numbers leave
        /// the default in place.
        /// </summary>
        private void NumberToDateTime(ref object newData, long number)
        {
            if (converterProfile.DateTimeConverterProfile.NumberRepresentation == DateTimeConverterProfile.DTNumberRepresentation.Timestamp)
            {
                if (number < 922337203685 && number > 0 && number * 10000000L <= DateTime.MaxValue.Ticks && number * 10000000L >= DateTime.MinValue.Ticks)
                    newData = new DateTime(number * 10000000L).AddTicks(new DateTime(1970, 1, 1).Ticks);
            }
            else if (converterProfile.DateTimeConverterProfile.NumberRepresentation == DateTimeConverterProfile.DTNumberRepresentation.Flat)
            {
                // Flat picks a pattern from the digit count of the number: 14 or more digits use
                // yyyyMMddHHmmss, 12 or 13 use yyMMddHHmmss, 8 to 11 use yyyyMMdd, and 6 or 7 use
                // yyMMdd. The parse must match the whole string or newData keeps the default, and
                // numbers with fewer than six digits are not parsed at all.
                string input = number.ToString();
                if (input.Length >= 14)
                {
                    DateTime tempout;
                    // 19700101000000, as produced by the Flat number conversions, parses back to
                    // the start of 1970 here, so Flat values round-trip through both directions.
                    if (DateTime.TryParseExact(input, "yyyyMMddHHmmss", converterProfile.DateTimeConverterProfile.InputCulture,
                                                System.Globalization.DateTimeStyles.None, out tempout))
                        newData = tempout;
                }
                else if (input.Length >= 12)
                {
                    DateTime tempout;
                    // Two-digit years are expanded to four by the calendar of the input culture.
                    if (DateTime.TryParseExact(input, "yyMMddHHmmss", converterProfile.DateTimeConverterProfile.InputCulture,
                                                System.Globalization.DateTimeStyles.None, out tempout))
                        newData = tempout;
                }
                else if (input.Length >= 8)
                {
                    DateTime tempout;
                    if (DateTime.TryParseExact(input, "yyyyMMdd", converterProfile.DateTimeConverterProfile.InputCulture,
                                                System.Globalization.DateTimeStyles.None, out tempout))
                        newData = tempout;
                }
                else if (input.Length >= 6)
                {
                    DateTime tempout;
                    if (DateTime.TryParseExact(input, "yyMMdd", converterProfile.DateTimeConverterProfile.InputCulture,
                                                System.Globalization.DateTimeStyles.None, out tempout))
                        newData = tempout;
                }
            }
        }
        #endregion

        #region #####STRING#####
        /// <summary>
        /// Converts a cell to string starting from the plain default; it also serves every column
        /// type GetConverter does not list. Numbers use the number OutputCulture and dates the
        /// date-time profile. A TimeSpan uses its constant form, such as 1.02:03:04 for one day,
        /// two hours, three minutes and four seconds, and a Guid the hyphenated 8-4-4-4-12 form.
        /// Kinds not handled, such as byte[], keep the default.
        /// </summary>
        private void ConvertToString(ref object data)
        {
            if (data == null || data is string)
                return;

            object newData = DBNull.Value;
            GetDefault(ref newData);

            // bool writes the whole True or False string of the default pair, unlike
            // ConvertToChar, which takes only its first character.
            if (data is bool)
            {
                if ((bool)data)
                    newData = converterProfile.BoolConverterProfile.DefaultBoolStringPair.True;
                else
                    newData = converterProfile.BoolConverterProfile.DefaultBoolStringPair.False;
            }
            else
            {
                // Integers use the general format, which adds no group separators, so 1234567
                // stays "1234567"; the output culture supplies only the negative sign.
                long? int64 = TryCastToInt64(ref data);
                if (int64 != null)
                    newData = TryCastToInt64(ref data).Value.ToString(converterProfile.NumberConverterProfile.OutputCulture);
                else
                {
                    ulong? uint64 = TryCastToUInt64(ref data);
                    if (uint64 != null)
                        newData = TryCastToUInt64(ref data).Value.ToString(converterProfile.NumberConverterProfile.OutputCulture);
                    else if (data is double)
                        newData = ((double)data).ToString(converterProfile.NumberConverterProfile.OutputCulture);
                    else if (data is float)
                        newData = ((float)data).ToString(converterProfile.NumberConverterProfile.OutputCulture);
                    else if (data is decimal)
                        newData = ((decimal)data).ToString(converterProfile.NumberConverterProfile.OutputCulture);
                    else if (data is char)
                        newData = ((char)data).ToString();
                    #region #####DATE AND TIME TYPES#####
                    else if (data is DateTime)
                    {
                        // With no format set, the output culture's general pattern is used, which
                        // is its short date followed by its long time.
                        if (converterProfile.DateTimeConverterProfile.Format != "")
                        {
                            try
                            {
                                // A custom format that DateTime.ToString rejects throws
                                // FormatException, which the catch swallows, leaving the default.
                                newData = ((DateTime)data).ToString(converterProfile.DateTimeConverterProfile.Format, converterProfile.DateTimeConverterProfile.OutputCulture);
                            }
                            catch
                            {
                                //Error
                            }
                        }
                        else
                            newData = ((DateTime)data).ToString(converterProfile.DateTimeConverterProfile.OutputCulture);

                    }
                    else if (data is ExtendedDateTime)
                    {
                        // An ExtendedDateTime here is never valid, since Convert unwraps valid
                        // ones first. It is written as DateTime.MinValue in the same format with
                        // every '1' turned into '0', so the format yyyy-MM-dd yields 0000-00-00.
                        if (converterProfile.DateTimeConverterProfile.Format != "")
                        {
                            try
                            {
                                newData = DateTime.MinValue.ToString(converterProfile.DateTimeConverterProfile.Format, converterProfile.DateTimeConverterProfile.OutputCulture).Replace('1', '0');
                            }
                            catch
                            {
                                //Error
                            }
                        }
                        else
                            newData = DateTime.MinValue.ToString(converterProfile.DateTimeConverterProfile.OutputCulture).Replace('1', '0');//set to zeroes to avoid corruption on faulty databases
                    }
                    else if (data is TimeSpan)
                        newData = ((TimeSpan)data).ToString();
                    #endregion
                    else if (data is Guid)
                        newData = ((Guid)data).ToString("D");
                }
            }
            data = newData;
        }
        #endregion
        
        #region #####GUID#####
        /// <summary>
        /// Converts only strings to Guid; every other kind, including byte[] and DBNull, keeps the
        /// plain default.
        /// </summary>
        private void ConvertToGuid(ref object data)
        {
            if (data == null || data is Guid)
                return;

            object newData = DBNull.Value;
            GetDefault(ref newData);

            if (data is string)
            {
                // Braces, hyphens, spaces and commas are stripped so that the remaining text is
                // read as 32 hex digits; the braced hyphenated form and the plain form therefore
                // yield the same Guid.
                string tempstr = ((string)data).Replace("{", "");
                tempstr = tempstr.Replace("}", "");
                tempstr = tempstr.Replace("-", "");
                tempstr = tempstr.Replace(" ", "");
                tempstr = tempstr.Replace(",", "");
                // The Guid constructor throws for text that is not 32 hex digits, such as a short
                // or non-hex string; the empty catch keeps the default.
                try
                {
                    newData = new Guid(tempstr);
                }
                catch
                {
                }
            }
            data = newData;
        }
        #endregion
        
        #region #####UTILITY METHODS######
        //Tries to cast to long. Does casting of following: int, short, long, sbyte.
        private long? TryCastToInt64(ref object data)
        {
            // Boxed values unbox only to their exact type, so each candidate is tested with is
            // before its cast; char, bool, decimal and the unsigned types give null here and are
            // handled by later branches.
            if (data is int)
                return (long)(int)data;
            else if (data is short)
                return (long)(short)data;
            else if (data is long)
                return (long)data;
            else if (data is sbyte)
                return (long)(sbyte)data;
            return null;
        }

        //Tries to cast to ulong. Does casting of following: uint, ushort, ulong, byte.
        private ulong? TryCastToUInt64(ref object data)
        {
            // byte is unsigned and lands here, while sbyte is covered by TryCastToInt64; every
            // widening cast is exact.
            if (data is uint)
                return (ulong)(uint)data;
            else if (data is ushort)
                return (ulong)(ushort)data;
            else if (data is ulong)
                return (ulong)data;
            else if (data is byte)
                return (ulong)(byte)data;
            return null;
        }

        //Tries to cast to double. Does casting of following: double, float.
        private double? TryCastToDouble(ref object data)
        {
            // Only the two binary floating types count; decimal is left to each converter's own
            // branch.
            if (data is double)
                return (double)data;
            else if (data is float)
                return (double)(float)data;
            return null;
        }

        //returns the default value, if it's dbnull
        private void GetDefault(ref object data, object typeDefault)
        {
            // In mode Null the value is null; in UserDefaultDBDefault it is the type default; in
            // any other mode it stays DBNull.
            data = DBNull.Value;
            // Callers pass the profile's value cast to the target type, so in UserDefaultDBDefault
            // mode a long column gets a long default and the later unboxing in ConvertToSByte and
            // its siblings stays valid.
            if (converterProfile.Default == ConverterProfile.DefaultValue.Null)
            {
                data = null;
                return;
            }
            if (converterProfile.Default == ConverterProfile.DefaultValue.UserDefaultDBDefault)
                data = typeDefault;
        }

        /// <summary>
        /// Used by targets that have no numeric default: the value is null in mode Null and DBNull
        /// otherwise.
        /// </summary>
        private void GetDefault(ref object data)
        {
            // The char, DateTime, ExtendedDateTime, string and Guid conversions use this overload,
            // so under UserDefaultDBDefault they still fall back to DBNull.
            if (converterProfile.Default == ConverterProfile.DefaultValue.Null)
            {
                data = null;
                return;
            }
            data = DBNull.Value;
        }
        #endregion
    }
}
