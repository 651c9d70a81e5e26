/*
 * Limits writing of class-typed, non-string properties to those named Heights, Entries,
 * Heatgroups, Results, Round or Competitor; value-typed and string properties are left as the base
 * resolver makes them.
 */
namespace norririo.competition.JsonContractResolver
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;
    using System.Reflection;

    public class RoundResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            if (property.PropertyType.IsClass && (property.PropertyType != typeof(string)))
            {
                // Names are compared case-sensitively, so only these exact spellings are kept.
                if (property.PropertyName != "Heights" && property.PropertyName != "Entries" && property.PropertyName != "Heatgroups" && property.PropertyName != "Results" 
                    && property.PropertyName != "Round" && property.PropertyName != "Competitor")
                {
                    property.ShouldSerialize = obj => { return false; };
                }
            }
            return property;
        }

    }

  
}
