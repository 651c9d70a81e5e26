/*
 * Dialog that lets the user pick between a class and its category. The category label lists its
 * classes' short names, so a category Youth with A and B reads Youth(A,B).
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using norririo.competition;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for wdCategoryClassSelector.xaml
    /// </summary>
    public partial class wdCategoryClassSelector : Window
    {
        /// <summary>
        /// True after the class button, false after the category button, and null if the window is
        /// closed any other way.
        /// </summary>
        public bool? ClassSelected = null;

        public wdCategoryClassSelector(Class cls, Category cat)
        {
            InitializeComponent();
            ClassSelected = null;
            lb_Class.Content = cls.Name;
            lb_Category.Content = cat.Name + "(" + string.Join(",", cat.Classes.Select((c=> c.Short)) ) + ")";

        }

        private void btn_Class_Click(object sender, RoutedEventArgs e)
        {
            ClassSelected = true;
            Close();
        }

        private void btn_Category_Click(object sender, RoutedEventArgs e)
        {
            ClassSelected = false;
            Close();
        }



    }
}
