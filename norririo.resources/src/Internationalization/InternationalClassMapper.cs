/*
 * Translates short class codes between a shared world code set and each tenant's own codes. The
 * static constructor fills one dictionary, keyed by TenantIdentifier, with (world, tenant) code
 * pairs for six tenants, and nothing shown changes it afterwards. Lookups compare codes with the
 * invariant culture and ignore case. A tenant missing from the dictionary falls back to the World
 * table. ConvertNational chains a national-to-world lookup with a world-to-national one. The other
 * methods search one tenant or all of them, and return null or an empty list when no pair matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace norririo.resources.Internationalization
{
    public static class InternationalClassMapper
    {
        /// <summary>
        /// Each tenant has a list of (world, tenant) pairs. World and OELV map every code to
        /// itself, and KNAU and FLA have no U23 rows, so conversions into them can yield null.
        /// </summary>
        private static Dictionary<TenantIdentifier, List<InternationalClassMapping>> InternationalClassMap;

        /// <summary>
        /// Treats code as either side of a pair in every tenant and collects the opposite side. For
        /// example, "U18M" matches the tenant side in GARNEMEX and KNAU and gives "MU18" once,
        /// while "MU18" gives "MU18", "MJU18", "U18M" and "U18CM". When nothing matches, the result
        /// is an empty list.
        /// </summary>
        [norririo.resources.Annotations.CanBeNull]
        public static List<string> GetAllCrossMatching(string code)
        {
            var ret = new List<string>();

            foreach (var item in InternationalClassMap)
            {
                ret.AddRange(item.Value
                    .Where(k => string.Equals(k.World_Short, code, StringComparison.InvariantCultureIgnoreCase))
                    .Select(s=>s.Tenant_Short).ToList());
                ret.AddRange(item.Value
                    .Where(k => string.Equals(k.Tenant_Short, code, StringComparison.InvariantCultureIgnoreCase))
                    .Select(s => s.World_Short).ToList());
            }

            // Distinct is needed because identity rows and shared codes such as "U18M" produce the
            // same value from several tenants; it compares case-sensitively.
            return ret.Distinct().ToList();
        }

        /// <summary>
        /// A duplicate tenant key would make Add throw, and an exception in a static constructor
        /// leaves the whole type unusable.
        /// </summary>
        static InternationalClassMapper()
        {
            InternationalClassMap = new Dictionary<TenantIdentifier, List<InternationalClassMapping>>();

            InternationalClassMap.Add(TenantIdentifier.World,
                new List<InternationalClassMapping>
                {
                    new InternationalClassMapping("M","M"),
                    new InternationalClassMapping("W","W"),
                    new InternationalClassMapping("WU18","WU18"),
                    new InternationalClassMapping("WU20","WU20"),
                    new InternationalClassMapping("MU18","MU18"),
                    new InternationalClassMapping("MU20","MU20"),
                    new InternationalClassMapping("MU23","MU23"),
                    new InternationalClassMapping("WU23","WU23")
                });

            InternationalClassMap.Add(TenantIdentifier.OELV,
                new List<InternationalClassMapping>
                {
                    new InternationalClassMapping("M","M"),
                    new InternationalClassMapping("W","W"),
                    new InternationalClassMapping("WU18","WU18"),
                    new InternationalClassMapping("WU20","WU20"),
                    new InternationalClassMapping("MU18","MU18"),
                    new InternationalClassMapping("MU20","MU20"),
                    new InternationalClassMapping("MU23","MU23"),
                    new InternationalClassMapping("WU23","WU23")
                });

            // Differs from World only in the under-18 and under-20 codes, which gain a J, e.g.
            // "MU18" and "MJU18".
            InternationalClassMap.Add(TenantIdentifier.LANVITOR,
                new List<InternationalClassMapping>
                {
                    new InternationalClassMapping("M","M"),
                    new InternationalClassMapping("W","W"),
                    new InternationalClassMapping("WU18","WJU18"),
                    new InternationalClassMapping("WU20","WJU20"),
                    new InternationalClassMapping("MU18","MJU18"),
                    new InternationalClassMapping("MU20","MJU20"),
                    new InternationalClassMapping("MU23","MU23"),
                    new InternationalClassMapping("WU23","WU23")
                });

            InternationalClassMap.Add(TenantIdentifier.GARNEMEX,
                new List<InternationalClassMapping>
                {
                    new InternationalClassMapping("M","MAN"),
                    new InternationalClassMapping("W","WOM"),
                    new InternationalClassMapping("WU18","U18W"),
                    new InternationalClassMapping("WU20","U20W"),
                    new InternationalClassMapping("MU18","U18M"),
                    new InternationalClassMapping("MU20","U20M"),
                    new InternationalClassMapping("MU23","U23M"),
                    new InternationalClassMapping("WU23","U23W")
                });

            InternationalClassMap.Add(TenantIdentifier.KNAU,
                new List<InternationalClassMapping>
                {
                    new InternationalClassMapping("M","SENM"),
                    new InternationalClassMapping("W","SENV"),
                    new InternationalClassMapping("WU18","U18V"),
                    new InternationalClassMapping("WU20","U20V"),
                    new InternationalClassMapping("MU18","U18M"),
                    new InternationalClassMapping("MU20","U20M")
                });

            InternationalClassMap.Add(TenantIdentifier.FLA,
                new List<InternationalClassMapping>
                {
                    new InternationalClassMapping("M","SM"),
                    new InternationalClassMapping("W","SF"),
                    new InternationalClassMapping("WU18","U18CF"),
                    new InternationalClassMapping("WU20","U20JF"),
                    new InternationalClassMapping("MU18","U18CM"),
                    new InternationalClassMapping("MU20","U20JM")
                });
        }


        /// <summary>
        /// Looks up the tenant code for a world code. An unknown tenant uses the World table, which
        /// returns a listed code in the table's casing, e.g. "mu18" gives "MU18". The result is
        /// null when the code is absent, e.g. KNAU with "MU23", or when world_short is null.
        /// </summary>
        [norririo.resources.Annotations.CanBeNull]
        public static string GetNationalFromWorld(TenantIdentifier t, string world_short)
        {
            if(!InternationalClassMap.ContainsKey(t))
            {
                t = TenantIdentifier.World;
            }
            return InternationalClassMap[t].FirstOrDefault(f => string.Equals(f.World_Short, world_short, StringComparison.InvariantCultureIgnoreCase))?.Tenant_Short;
        }

        /// <summary>
        /// Reverse of GetNationalFromWorld, with the same table and the same fallback; e.g.
        /// GARNEMEX "u20w" gives "WU20".
        /// </summary>
        [norririo.resources.Annotations.CanBeNull]
        public static string GetWorldFromNational(TenantIdentifier t, string national_short)
        {
            if (!InternationalClassMap.ContainsKey(t))
            {
                t = TenantIdentifier.World;
            }
            return InternationalClassMap[t].FirstOrDefault(f => string.Equals(f.Tenant_Short, national_short, StringComparison.InvariantCultureIgnoreCase))?.World_Short;

        }

        /// <summary>
        /// Tries each tenant in dictionary order and takes the first non-null world code. In the
        /// tables shown, no tenant code maps to two different world codes, so the tenant that
        /// matches first does not change the result; e.g. "U20M" gives "MU20" from GARNEMEX or
        /// KNAU.
        /// </summary>
        [norririo.resources.Annotations.CanBeNull]
        public static string GetWorldFromNational(string national_short)
        {
            var worldClass =
                InternationalClassMap.Select(
                    ti => InternationalClassMapper.GetWorldFromNational(ti.Key, national_short))
                    .FirstOrDefault(f => f != null);

            return worldClass;
        }


        /// <summary>
        /// Returns null when the source tenant does not know the code, or when the target tenant
        /// has no row for the resulting world code.
        /// </summary>
        [norririo.resources.Annotations.CanBeNull]
        public static string ConvertNational(TenantIdentifier source, TenantIdentifier target, string national_short)
        {
            // Goes through the world code. For example, LANVITOR "MJU18" becomes "MU18", which becomes
            // GARNEMEX "U18M". GARNEMEX "U23M" converted to KNAU gives null, because KNAU has no U23 row.
            string fromWorld = GetWorldFromNational(source, national_short);
            if (fromWorld == null)
            {
                return null;
            }

            return GetNationalFromWorld(target, fromWorld);
        }

        /// <summary>
        /// Private to the mapper; the parameterless constructor leaves both codes null.
        /// </summary>
        class InternationalClassMapping
        {
            public string World_Short { get; set; }

            public string Tenant_Short { get; set; }

            public InternationalClassMapping()
            {
            }

            public InternationalClassMapping(string world_Short, string tenant_Short)
            {
                World_Short = world_Short;
                Tenant_Short = tenant_Short;
            }
        }
    }
}
