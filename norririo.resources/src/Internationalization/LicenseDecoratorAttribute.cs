/*
 * Links enum members to licence modules. A LicenseDecoratorAttribute on an enum field lists
 * NorririoModule values, and GetModules reads that list back by reflection. Equality ignores
 * module order, and IsDefaultAttribute relies on this when comparing against Default.
 */
using System;
using System.Linq;
using System.Reflection;

using norririo.torrazo;

namespace norririo.resources.Internationalization
{
    public static class LicenseDecoratorAttributeExtensions
    {
        /// <summary>
        /// Finds the field named by e.ToString(). A combined flags value or an undefined number has
        /// no such field, so the result is null, as it is when the field has no attribute.
        /// Otherwise it returns a new array holding the attribute's modules.
        /// </summary>
        public static NorririoModule[] GetModules(this Enum e)
        {
            var memInfo =
                e.GetType()
                    .GetTypeInfo()
                    .GetMember(e.ToString())
                    .FirstOrDefault(member => member.MemberType == System.Reflection.MemberTypes.Field);

            // SingleOrDefault never meets two attributes here, because AttributeUsage leaves
            // AllowMultiple false.
            var attrib = memInfo?.GetCustomAttributes(typeof(LicenseDecoratorAttribute), false).SingleOrDefault();

            if (!(attrib is LicenseDecoratorAttribute decorator))
            {
                return null;
            }
            return decorator.Modules.ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LicenseDecoratorAttribute : System.Attribute
    {
        NorririoModule[] modules;

        public static readonly LicenseDecoratorAttribute Default = new LicenseDecoratorAttribute();

        /// <summary>
        /// The default marks a single default(NorririoModule). IsDefaultAttribute compares against
        /// exactly this set.
        /// </summary>
        public LicenseDecoratorAttribute()
            : this(new NorririoModule[] { default(NorririoModule) })
        {
        }

        public LicenseDecoratorAttribute(params NorririoModule[] licensemodules)
        {
            modules = licensemodules;
        }

        public virtual NorririoModule[] Modules
        {
            get
            {
                return ModulesValue;
            }
        }

        protected NorririoModule[] ModulesValue
        {
            get
            {
                return modules;
            }
            set
            {
                modules = value;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }

            // Sorts both module lists before comparing, so {A, B} equals {B, A}, but {A, A} does
            // not equal {A}.
            return (obj is LicenseDecoratorAttribute attr) && attr.Modules.OrderBy(m => m).SequenceEqual(Modules.OrderBy(m => m));
        }

        public override int GetHashCode()
        {
            return Modules.GetHashCode();
        }

        public override bool IsDefaultAttribute()
        {
            return Equals(Default);
        }
    }
}
