/*
 * Represents one filter choice: a single Class, a Category, or everything when both are null.
 * Name, Short and ToString build the display label and check cls first, so a class wins when both
 * are set. A category label gets a localized short suffix, and the empty choice gets a localized
 * "all" text, both fetched anew on each call.
 */
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using WPFLocalizeExtension.Extensions;

namespace norririo.competition.Helper
{
    public class CategoryClass
    {
        public Class cls { get; set; }
        public Category cat { get; set; }

        public bool isEverything
        {
            get
            {
                return cls == null && cat == null;
            }
        }

        public bool isClass
        {
            get
            {
                return cls != null;
            }
        }

        /// <summary>
        /// isClass and isCategory are independent of each other, so both are true when both fields
        /// are set.
        /// </summary>
        public bool isCategory
        {
            get
            {
                return cat != null;
            }
        }

        public string Name
        {
            get
            {
                if (cls != null)
                {
                    return cls.Name;
                }
                if (cat != null)
                {
                    return cat.Name + " (" + LocExtension.GetLocalizedValue<string>("norririo.resources:ui:category_short") + ")";
                }
                return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all");
            }
        }

        /// <summary>
        /// Returns true when the chosen class is in the list, or when the category shares at least
        /// one class with it. A null or empty list, and the everything choice, give false.
        /// </summary>
        public bool IsClassIncluded(List<Class> classes)
        {
            if (classes == null || !classes.Any())
            {
                return false;
            }

            if(cls != null && classes.Contains(cls))
            {
                return true;
            }
            if (cat != null && cat.Classes.Intersect(classes).Any())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same as Name, except that a class shows its Short form; ToString returns this same text.
        /// </summary>
        public string Short
        {
            get
            {
                if (cls != null)
                {
                    return cls.Short;
                }
                if (cat != null)
                {
                    return cat.Name + " (" + LocExtension.GetLocalizedValue<string>("norririo.resources:ui:category_short") + ")";
                }
                return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all");
            }
        }

        public override string ToString()
        {
            if (cls != null)
            {
                return cls.Short;
            }
            if (cat != null)
            {
                return cat.Name + " (" + LocExtension.GetLocalizedValue<string>("norririo.resources:ui:category_short") + ")";
            }
            return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all");
        }
    }
}
