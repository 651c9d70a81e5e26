/*
 * Extends the shared base entity with a serializable change state that raises a change
 * notification on each assignment.
 */
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace Statistica.Datamodel {
    [System.Serializable]
    public class EntityBase : norririo.resources.EntityBase {
        private ChangeState _changeState;
        public ChangeState ChangeState {
            get { return _changeState; }
            set {
                _changeState = value;
                // Raised on every set, even when the new value equals the old one.
                Notify("ChangeState");
            }
        }
    }
}
