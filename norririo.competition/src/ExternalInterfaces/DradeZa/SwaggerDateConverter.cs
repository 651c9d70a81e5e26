/*
 * JSON date converter that reads and writes dates as yyyy-MM-dd, without time.
 */
namespace norririo.competition.ExternalInterfaces.DradeZa

{
    public class SwaggerDateConverter : Newtonsoft.Json.Converters.IsoDateTimeConverter

    {

        public SwaggerDateConverter()

        {

            DateTimeFormat = "yyyy-MM-dd";

        }

    }

}
