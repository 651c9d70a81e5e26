// Stand-in for the title objects (GSTK5Lib.title / IGSTitle) of the COM graphics-server toolkit
// GSTK5Lib. Loading, setting, transactions, actions and previews have no render server to go
// to; only the callback ids are handed out.

namespace GSTK5Lib
{
    public interface IGSTitle
    {
        void animate(object animationNameOrObject, string targetNode, AnimationOptions options);
    }

    public class title : IGSTitle
    {
        private int _lastCallbackId;

        internal title()
        {
        }

        public void begin() { }

        public void end() { }

        public void transactionBegin(object transactionName) { }

        public void transactionEnd() { }

        public void transactionRoll(object transactionName) { }

        public void loadScene(string fileName, string setName) { }

        public void preload(string fileName) { }

        public void set(string node, string property, object value) { }

        public int commandCallback()
        {
            return ++_lastCallbackId;
        }

        public void setDestroyTransactionName(object transactionName) { }

        public void destroy() { }

        public void callSceneAction(string actionName) { }

        public void previewScheduleBegin(int previewId) { }

        public void previewSchedule(int previewId) { }

        public void previewScheduleEnd(int previewId) { }

        public void copyNode(string sourceNode, string newNode) { }

        public void deleteNode(string node) { }

        public void animate(object animationNameOrObject, string targetNode, AnimationOptions options) { }
    }

    public class Animation
    {
    }

    public class AnimationOptions
    {
        public double offset { get; set; }

        public string playMode { get; set; }
    }
}
