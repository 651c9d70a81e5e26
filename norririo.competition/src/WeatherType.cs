/*
 * Weather conditions: sunny, rainy, cloudy or snowing.
 */
namespace norririo.competition
{
    public enum WeatherType
    {
        Sunny,
        Rainy,
        Cloudy,
        Snowing
    }
}
