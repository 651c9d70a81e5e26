/*
 * Settings control for a Slideshow insert. Besides the Insert dependency property it exposes
 * TransitionTypesList, filled in the constructor with every TransitionTypes value, for the markup
 * loaded by InitializeComponent; FocusNameInput selects and focuses txtName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using DisplayBoard.Communication;
using norririo.liveboard.PreparedInserts.Inserts;

namespace norririo.liveboard.PreparedInserts.InsertSettingsUI
{
    /// <summary>
    /// Interaction logic for ucSlideshow.xaml
    /// </summary>
    public partial class ucSlideshow : PreparedInsertUserControl
    {
        public ucSlideshow()
        {
            // Filled before InitializeComponent so the list already holds all TransitionTypes
            // values, in ascending order of their underlying numbers, when the markup is loaded.
            TransitionTypesList = Enum.GetValues(typeof(TransitionTypes)).Cast<TransitionTypes>().ToList();
            InitializeComponent();
        }

        public static readonly DependencyProperty InsertProperty =
            DependencyProperty.Register("Insert", typeof(Slideshow), typeof(ucSlideshow), new PropertyMetadata(null));

        public Slideshow Insert
        {
            get { return (Slideshow)GetValue(InsertProperty); }
            set { SetValue(InsertProperty, value); }
        }

        /// <summary>
        /// Each control gets its own list from the constructor; the registered default is null.
        /// </summary>
        public static readonly DependencyProperty TransitionTypesListProperty =
            DependencyProperty.Register("TransitionTypesList", typeof(List<DisplayBoard.Communication.TransitionTypes>), typeof(ucSlideshow), new PropertyMetadata(null));

        public List<DisplayBoard.Communication.TransitionTypes> TransitionTypesList
        {
            get { return (List<DisplayBoard.Communication.TransitionTypes>)GetValue(TransitionTypesListProperty); }
            set { SetValue(TransitionTypesListProperty, value); }
        }


        public override void FocusNameInput()
        {
            txtName.SelectAll();
            txtName.Focus();
        }
    }
}
