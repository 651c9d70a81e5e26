// Stand-in for MQTTnet 4 (MQTTnet, MQTTnet.Diagnostics.Logger, MQTTnet.Extensions.ManagedClient,
// MQTTnet.Packets): norririo.asynccomm LapUploadManager.cs imports these namespaces and uses no type from them. The served
// MQTTnet 5 targets net8.0/net10.0 only, so net48 cannot take it. One internal marker each lets the using
// lines resolve. The managed client norririo.asynccomm's broker classes use is in ManagedMqttClient.cs.
namespace MQTTnet
{
    internal static class NamespaceMarker { }
}

namespace MQTTnet.Diagnostics.Logger
{
    internal static class NamespaceMarker { }
}


namespace MQTTnet.Packets
{
    internal static class NamespaceMarker { }
}
