using System;
using GfxRemote.Communication.MessagesToServer;
using GfxRemote.GfxServer;

namespace norririo.liveboard
{
    /// <summary>
    /// The GfxRemote server of the live board: remote panels (timing, technical events) send their
    /// commands here, and each command is handed to the controls that listen, which pick the ones
    /// for their own content id.
    /// </summary>
    public class LiveBoardGfxRemoteServer : GfxRemoteServer
    {
        public event Action<ExecuteCommand> CommandExecutionRequest;

        protected override void OnExecuteCommand(ExecuteCommand command)
        {
            CommandExecutionRequest?.Invoke(command);
        }
    }
}
