/*
 * Lists three named modes for delivering video frames to a consumer.
 */
namespace AudioVideo.IO.NDI;

public enum NdiVideoFrameConsumerDeliveryMode
{
    Direct,
    LatestOnly,
    BoundedQueue
}
