/*
 * Base for insert settings controls; FocusNameInput does nothing unless overridden.
 */
namespace norririo.liveboard.PreparedInserts.InsertSettingsUI
{
    public class PreparedInsertUserControl : norririo.UI.ucNorririoBase
    {
        public virtual void FocusNameInput()
        {

        }
    }
}
