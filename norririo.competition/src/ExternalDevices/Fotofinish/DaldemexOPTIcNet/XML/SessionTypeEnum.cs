/*
 * Enums for distance type, wind unit and session type. The wind unit and session type enums hold
 * one value each.
 */
namespace norririo.competition.ExternalDevices.Fotofinish.DaldemexOPTIcNet.XML
{
    public enum DistanceTypeEnum
    {
        Regular,
        Hurdles,
        Relay,
        Steeplechase
    }

    public enum WindUnitEnum
    {
        MetersPerSecond
    }

    public enum SessionTypeEnum
    {
        Run
    }
}
