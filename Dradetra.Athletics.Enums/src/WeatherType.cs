/*
 * Enumerates four weather conditions, numbered implicitly from zero in listed order.
 */
namespace Dradetra.Athletics.Enums
{
    public enum WeatherType
    {
        Sunny, Rainy, Cloudy, Snowing
    }
}
