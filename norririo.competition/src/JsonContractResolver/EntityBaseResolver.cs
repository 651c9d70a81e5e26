/*
 * Builds Json.NET property contracts for entities of type T. It suppresses writing of the Id
 * property, of members declared outside T's hierarchy and of non-string collections. Every other
 * class-typed member gets an EntityConverter, so nested entities are written as ObjId references
 * and read back through the database's local sets.
 */
namespace norririo.competition.JsonContractResolver
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;
    using System;
    using System.Collections;
    using System.Reflection;

    public class EntityBaseResolver<T> : DefaultContractResolver
    {
        private const string BLOCKED_PROPERTY = "Id";

        public DataBase DataBase { get; set; }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            // A fresh converter is made for each property and shares this resolver's DataBase; it
            // switches change notifications off while it fills entities.
            EntityConverter<T> ec = new EntityConverter<T>() { DataBase = DataBase, SuppressNotifyOnCreation = true};
            JsonProperty property = base.CreateProperty(member, memberSerialization);

            if (property.PropertyName == BLOCKED_PROPERTY)
            {
                property.ShouldSerialize = obj => { return false; };
            }


            // Entity Framework proxies subclass the real entity, so for a proxy the proxy's base
            // type is tested against T instead of the proxy type itself.
            if (property.DeclaringType.Namespace == "System.Data.Entity.DynamicProxies")
            {
                if (!(typeof(T).IsSubclassOf(property.DeclaringType.BaseType) || (property.DeclaringType.BaseType == typeof(T))))
                {
                    property.ShouldSerialize = obj => { return false; };
                }
            }
            else
            {
                if (!(typeof(T).IsSubclassOf(property.DeclaringType) || (property.DeclaringType == typeof(T))))
                {
                    property.ShouldSerialize = obj => { return false; };
                }
            }

            if (typeof(IEnumerable).IsAssignableFrom(property.PropertyType) && property.PropertyType != typeof(string))
            {
                property.ShouldSerialize = obj => { return false; };
            }

            if (property.PropertyType.IsClass && (property.PropertyType != typeof(string)))
            {
                property.Converter = ec;
                property.MemberConverter = ec;
            }

            return property;
        }
    }
}
