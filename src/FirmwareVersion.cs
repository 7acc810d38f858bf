/*
 * Holds a firmware version of three parts (major, minor, release), or four with a build, and gives
 * it ordering and equality. The build counts in <, > and equality only when both sides have one.
 * Otherwise the first three parts decide, so 1.0.5 equals 1.0.5.7. CompareTo is built from == and
 * <. GetHashCode leaves out the build so equal values hash alike. Both the string constructor and
 * FromString split on dots; FromString also accepts null or empty and returns 0.0.00.
 */
using System;

namespace AlnoRel
{
    public class FirmwareVersion : IComparable<FirmwareVersion>
    {
        private readonly int _major;
        private readonly int _minor;
        private readonly int _release;
        private readonly int _build;
        /// <summary>
        /// True when the four-argument constructor is used or a parsed string has a fourth part; it
        /// is written only in constructors.
        /// </summary>
        private bool useBuildNumber;

        public static bool operator ==(FirmwareVersion left, FirmwareVersion right)
        {
            // The static object.Equals returns true for two nulls and false for one null before it
            // calls the override.
            return Equals(left, right);
        }

        public static bool operator !=(FirmwareVersion left, FirmwareVersion right)
        {
            return !Equals(left, right);
        }
        public FirmwareVersion(int maj, int min, int rel)
        {
            _major = maj;
            _minor = min;
            _release = rel;
            useBuildNumber = false;
        }

        public FirmwareVersion(int maj, int min, int rel, int build)
        {
            _major = maj;
            _minor = min;
            _release = rel;
            _build = build;
            useBuildNumber = true;
        }

        /// <summary>
        /// A null string throws on Split. An empty or non-numeric part, as in "1..2", throws from
        /// Int32.Parse. Parts after the fourth are ignored.
        /// </summary>
        public FirmwareVersion(string version)
        {
            string[] numbers = version.Split('.');
            for (int i = 0; i < numbers.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        _major = Int32.Parse(numbers[i]);
                        break;
                    case 1:
                        _minor = Int32.Parse(numbers[i]);
                        break;
                    case 2:
                        _release = Int32.Parse(numbers[i]);
                        break;
                    case 3:
                        _build = Int32.Parse(numbers[i]);
                        useBuildNumber = true;
                        break;
                    default:
                        break;
                }
            }
        }

        public static bool operator <(FirmwareVersion ver1, FirmwareVersion ver2)
        {
            if (ver1.useBuildNumber && ver2.useBuildNumber)
            {
                // Tuple CompareTo goes element by element, left to right, and the first unequal
                // pair decides.
                if ((ver1._major, ver1._minor, ver1._release, ver1._build).CompareTo(
                    (ver2._major, ver2._minor, ver2._release, ver2._build)) < 0)
                {
                    return true;
                }
                return false;
            }
            else
            {
                if ((ver1._major, ver1._minor, ver1._release).CompareTo(
                    (ver2._major, ver2._minor, ver2._release)) < 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Compares part by part, as the &lt; operator does.
        /// </summary>
        public static bool operator >(FirmwareVersion ver1, FirmwareVersion ver2)
        {
            if (ver1.useBuildNumber && ver2.useBuildNumber)
            {
                if ((ver1._major, ver1._minor, ver1._release, ver1._build).CompareTo(
                    (ver2._major, ver2._minor, ver2._release, ver2._build)) > 0)
                {
                    return true;
                }
                return false;
            }
            else
            {
                if ((ver1._major, ver1._minor, ver1._release).CompareTo(
                    (ver2._major, ver2._minor, ver2._release)) > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns 1 for null, so any version sorts after null. Because == and &lt; pick parts by
        /// the same rule, the -1/0/1 result stays consistent.
        /// </summary>
        public int CompareTo(FirmwareVersion other)
        {
            if (other == null)
            {
                return 1;
            }
            if (this == other)
            {
                return 0;
            }
            return this < other ? -1 : 1;
        }

        public override string ToString()
        {
            if (useBuildNumber)
                return _major + "." + _minor + "." + _release + "." + _build;
            return _major + "." + _minor + "." + _release.ToString("D2");
        }

        /// <summary>
        /// Null or empty input gives 0.0.00. Non-numeric parts still throw from Int32.Parse.
        /// </summary>
        public static FirmwareVersion FromString(string str)
        {
            int maj = 0;
            int min = 0;
            int rel = 0;
            int build = 0;
            bool useBuild = false;

            // An empty array skips the loop, so all parts stay 0.
            string[] numbers = new string[0];
            if (!string.IsNullOrEmpty(str))
            {
                numbers = str.Split('.');
            }
            for (int i = 0; i < numbers.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        maj = Int32.Parse(numbers[i]);
                        break;
                    case 1:
                        min = Int32.Parse(numbers[i]);
                        break;
                    case 2:
                        rel = Int32.Parse(numbers[i]);
                        break;
                    case 3:
                        build = Int32.Parse(numbers[i]);
                        useBuild = true;
                        break;
                    default:
                        break;
                }
            }
            return useBuild ? new FirmwareVersion(maj, min, rel, build) : new FirmwareVersion(maj, min, rel);
        }

        /// <summary>
        /// Callers must pass a non-null other; Equals(object) checks this before the cast.
        /// </summary>
        private bool Equals(FirmwareVersion other)
        {
            if (useBuildNumber && other.useBuildNumber)
            {
                return _major == other._major && _minor == other._minor
                    && _release == other._release && _build == other._build;
            }
            return _major == other._major && _minor == other._minor
                    && _release == other._release;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Types must match exactly, so an instance of a derived class never equals a base
            // instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((FirmwareVersion)obj);
        }

        /// <summary>
        /// Leaves out the build, as Equals may, so equal versions hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // Multiplication binds tighter than ^. For 1.0.5: 1*397 ^ 0 = 397, times 397 = 157609,
            // and 157609 ^ 5 = 157612.
            return (_major * 397 ^ _minor) * 397 ^ _release;
        }
    }
}
