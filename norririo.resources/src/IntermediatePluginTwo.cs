/*
 * Wraps a reflected hardware type and, whenever Type is assigned, reads the
 * ExternalHardwareAttribute on it to cache the module it needs and its display name. PluginLoader
 * builds these entries from discovered types and filters them by NeededModule against its license
 * host.
 */
using System;
using System.Linq;
using norririo.torrazo;
using norririo.resources.DeviceInterfaces;

namespace norririo.resources
{
    public class IntermediatePluginTwo
    {
        private Type _type;
        public IntermediatePluginOne IntermediatePluginOne { get; set; }

        public Type Type
        {
            get => _type;
            set
            {
                // The backing field is set first because the attribute lookup below reads through
                // the Type getter.
                _type = value;
                if (value != null)
                {
                    var attr = Type.CustomAttributes.FirstOrDefault(
                        c => c.AttributeType == typeof(ExternalHardwareAttribute));

                    if (attr != null)
                    {
                        // If the NeededModule argument is absent, FirstOrDefault yields a default
                        // named argument whose value is null, so the ?? falls back to 0, which
                        // PluginLoader treats as needing no license.
                        NeededModule = (NorririoModule?)attr.NamedArguments?.FirstOrDefault(na => na.MemberName == "NeededModule")
                            .TypedValue.Value ?? 0;

                        DisplayName = attr.NamedArguments?.FirstOrDefault(na => na.MemberName == "DisplayName")
                            .TypedValue.Value?.ToString();
                    }
                }
                else
                    NeededModule = 0;
            }
        }

        public NorririoModule NeededModule { get; private set; }
        public string DisplayName { get; private set; }

        public override string ToString()
        {
            if (Type != null)
            {
                var attr = Type.CustomAttributes.FirstOrDefault(
                    c => c.AttributeType == typeof(ExternalHardwareAttribute));

                if (attr != null)
                {
                    // Reads the attribute again instead of using DisplayName; a typed string
                    // argument renders with surrounding quotes, so they are trimmed.
                    return attr.NamedArguments?.FirstOrDefault(na => na.MemberName == "DisplayName")
                        .TypedValue.ToString().Trim('"') ?? "";
                }
            }

            return "";
        }
    }
}
