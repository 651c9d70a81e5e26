// Stand-in for WPFLocalizeExtension's FQAssemblyDictionaryKey (not served): a resource key with
// the assembly and dictionary it belongs to.
namespace WPFLocalizeExtension.Providers
{
    public class FQAssemblyDictionaryKey
    {
        public FQAssemblyDictionaryKey(string key, string assembly, string dictionary)
        {
            Key = key;
            Assembly = assembly;
            Dictionary = dictionary;
        }

        public string Key { get; }
        public string Assembly { get; }
        public string Dictionary { get; }

        public override string ToString() => Assembly + ":" + Dictionary + ":" + Key;
    }
}
