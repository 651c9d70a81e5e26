namespace norririo.competition.ExternalInterfaces.DradeZa.Client
{
    /// <summary>
    /// Serializes dates as date only, dropping time and offset (the client's counterpart of SwaggerDateConverter).
    /// </summary>
    public class OpenAPIDateConverter : Newtonsoft.Json.Converters.IsoDateTimeConverter
    {
        public OpenAPIDateConverter()
        {
            DateTimeFormat = "yyyy-MM-dd";
        }
    }
}
