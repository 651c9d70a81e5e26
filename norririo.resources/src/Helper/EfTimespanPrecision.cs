/*
 * A property attribute carrying one precision byte for Entity Framework 6. ConfigureModelBuilder
 * adds a convention that applies it to every property marked with it, and it must run while the
 * model is being built.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Linq;

namespace norririo.resources.Helper
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class EfTimespanPrecision : Attribute
    {
        public byte precision { get; set; }

        public EfTimespanPrecision(byte precision)
        {
            this.precision = precision;
        }

        public static void ConfigureModelBuilder(DbModelBuilder modelBuilder)
        {
            modelBuilder
                .Properties()
                .Where(x => x.GetCustomAttributes(false).OfType<EfTimespanPrecision>().Any())
                .Configure(
                    c =>
                    {
                        // The single-argument HasPrecision sets fractional-second precision for
                        // time and date-time columns, so a precision of 3 keeps milliseconds.
                        c.HasPrecision(
                            c.ClrPropertyInfo.GetCustomAttributes(false).OfType<EfTimespanPrecision>().First().precision);
                    }
                );
        }
    }
}
