// Stands in for the maker's framework library (BRARETEC, formerly YG/Garvotix/Blenet): settings, comparers, reflection, athletics helpers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using BRARETEC.Exceptions;
using BRARETEC.Serialization;

namespace BRARETEC.Core
{
    public static class WindHelper
    {
        /// <summary>Athletics wind rounding: up to the next tenth in the positive direction (+1.21 -> +1.3, -1.29 -> -1.2).</summary>
        public static decimal RoundAthleticsWind(this decimal wind)
        {
            return Math.Ceiling(wind * 10m) / 10m;
        }
    }
}

namespace BRARETEC.Core.Comparer
{
    /// <summary>Compares lists item by item so that the list with the larger first differing item comes first.</summary>
    public class ListDescendingComparer<T> : IComparer<List<T>>
    {
        public int Compare(List<T> x, List<T> y)
        {
            if (x == null || y == null)
                return x == null ? (y == null ? 0 : 1) : -1;
            var comparer = Comparer<T>.Default;
            for (int i = 0; i < Math.Min(x.Count, y.Count); i++)
            {
                int c = comparer.Compare(y[i], x[i]);
                if (c != 0)
                    return c;
            }
            return y.Count.CompareTo(x.Count);
        }
    }
}

namespace BRARETEC.Reflection
{
    public static class Reflector
    {
        /// <summary>The concrete classes of the assembly that implement the interface.</summary>
        public static IEnumerable<Type> GetTypesForInterface(Type interfaceType, Assembly assembly)
        {
            return assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && interfaceType.IsAssignableFrom(t));
        }
    }
}

namespace BRARETEC.Assorted
{
    /// <summary>Base of simple bindable entities.</summary>
    [Serializable]
    public abstract class EntityBase : SimpleBindableBase
    {
    }
}

namespace BRARETEC.Settings
{
    /// <summary>Shows a settings object as expandable in property grids.</summary>
    public class ExpandableConverter<T> : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(T) || base.CanConvertTo(context, destinationType);
        }
    }

    /// <summary>Base of settings stored as an XML file.</summary>
    [Serializable]
    public class XmlSettings
    {
        public XmlSettings()
        {
            XmlExtraTypes = new List<Type>();
        }

        [XmlIgnore]
        [Browsable(false)]
        public List<Type> XmlExtraTypes { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public string FilePath { get; set; }

        public virtual void Init()
        {
        }

        /// <summary>Reads the settings file; on any failure a fresh instance with Init applied is returned.</summary>
        public static T Load<T>(string path) where T : XmlSettings, new()
        {
            T result;
            try
            {
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    result = (T)new Serializer().DeserializeDataXML(fs, typeof(T), new T().XmlExtraTypes, Encoding.UTF8);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, "Loading settings " + path);
                result = null;
            }
            if (result == null)
            {
                result = new T();
                result.Init();
            }
            result.FilePath = path;
            return result;
        }

        public void Save()
        {
            Save(FilePath);
        }

        public void Save(string path)
        {
            try
            {
                FilePath = path;
                using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    new Serializer().SerializeDataXML(fs, this, XmlExtraTypes, Encoding.UTF8);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, "Saving settings " + path, this);
            }
        }
    }
}
