/*
 * Declares a boolean access check and an Invoke taking an action.
 */
using System;


namespace norririo.interop
{
    public interface IDispatch
    {
        bool CheckAccess();
        void Invoke(Action action);
    }
}
