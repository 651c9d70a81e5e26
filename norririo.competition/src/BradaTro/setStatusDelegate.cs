/*
 * Declares a status callback taking message text and an optional progress percent.
 */
using System.Windows.Controls;
using norririo.calc;
using norririo.model;
using norririo.service;

namespace norririo.competition.BradaTro
{
    #region Lauf

    #region Callbacks

    /// <summary>
    /// Omitting percent passes -1.
    /// </summary>
    public delegate void setStatusDelegate(string text, int percent=-1);

    #endregion

    #endregion
}
