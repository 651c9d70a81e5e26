/*
 * Declares a callback through which a consumer is handed a lease on video frame content.
 */
namespace AudioVideo.IO.NDI;

public interface INdiVideoFrameConsumer
{
    void OnVideoFrame(VideoFrameContent.VideoFrameContentLease lease);
}
