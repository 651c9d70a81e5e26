using System;

namespace norririo.resources
{
    /// <summary>
    /// Version of a program module as nodes report it to each other; two versions are equal when
    /// all four numbers are.
    /// </summary>
    [Serializable]
    public class ModuleVersion
    {
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Build { get; set; }
        public int Revision { get; set; }

        public static ModuleVersion FromVersion(Version version)
        {
            return new ModuleVersion { Major = version.Major, Minor = version.Minor, Build = Math.Max(0, version.Build), Revision = Math.Max(0, version.Revision) };
        }

        public override bool Equals(object obj)
        {
            return obj is ModuleVersion v && v.Major == Major && v.Minor == Minor && v.Build == Build && v.Revision == Revision;
        }

        public override int GetHashCode()
        {
            return ((Major * 397 ^ Minor) * 397 ^ Build) * 397 ^ Revision;
        }

        public override string ToString()
        {
            return $"{Major}.{Minor}.{Build}.{Revision}";
        }
    }
}
