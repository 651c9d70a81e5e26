using System.Data.Entity;
using System.Windows;
using System.Windows.Controls;
using norririo.resources;
using norririo.model;
using norririo.service;
using norririo.calc;
using System.Windows.Forms;

namespace norririo.competition.Ladv
{
    #region Callbacks

    /// <summary>
    /// Unlike the BradaTro delegate, percent has no default here, so every status call must supply a
    /// progress value.
    /// </summary>
    public delegate void setStatusDelegate(string text, int percent);

    #endregion

   
}
