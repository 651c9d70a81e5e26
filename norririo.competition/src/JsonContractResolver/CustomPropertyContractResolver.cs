/*
 * Json.NET contract resolver base that lets a subclass attach its own serialization filter to
 * every property the default resolver creates.
 */
namespace norririo.competition.JsonContractResolver
{
    using System;
    using System.Reflection;
    using System.Reflection.Emit;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    public abstract class CustomPropertyContractResolver : DefaultContractResolver
    {
        protected abstract Predicate<object> ShouldSerialize(JsonProperty jsonProperty);
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            // Json.NET calls this predicate with the owning object at write time, and a false
            // result leaves the property out of the output.
            property.ShouldSerialize = ShouldSerialize(property);

            return property;
        }
    }
}
