/*
 * A property attribute that gives decimal precision and scale to Entity Framework 6.
 * ConfigureModelBuilder adds a convention that reads the attribute from each marked property and
 * applies it, so it must run while the model is being built.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Linq;

namespace norririo.resources.Helper
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class EfPrecision : Attribute
    {
        public byte precision { get; set; }
        public byte scale { get; set; }

        public EfPrecision(byte precision, byte scale)
        {
            this.precision = precision;
            this.scale = scale;
        }

        public static void ConfigureModelBuilder(DbModelBuilder modelBuilder)
        {
            modelBuilder
                .Properties()
                .Where(x => x.GetCustomAttributes(false).OfType<EfPrecision>().Any())
                .Configure(
                    c =>
                    {
                        // AllowMultiple is false, so First returns the only instance.
                        // EfPrecision(18, 4) gives 18 digits in total, with 4 of them after the
                        // decimal point.
                        c.HasPrecision(
                            c.ClrPropertyInfo.GetCustomAttributes(false).OfType<EfPrecision>().First().precision,
                            c.ClrPropertyInfo.GetCustomAttributes(false).OfType<EfPrecision>().First().scale);
                    }
                );
        }
    }
}
