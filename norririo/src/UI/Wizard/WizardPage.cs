/*
 * Base class for wizard pages. Setting ParentWizard triggers the page's virtual Load, so a page
 * initialises once it is attached to a wizard. Next and previous are allowed by default. Error
 * holds a message string.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using norririo.resources.Annotations;

namespace norririo.UI.Wizard
{
    
    public class WizardPage: norririo.UI.ucNorririoBase, INotifyPropertyChanged
    {
        /// <summary>
        /// The Load callback fires on every actual change of ParentWizard, including a change back
        /// to null, but not when the same wizard is set again.
        /// </summary>
        public static readonly DependencyProperty ParentWizardProperty = DependencyProperty.Register("ParentWizard", typeof(ucWizard), typeof(WizardPage), new PropertyMetadata(null, Load));
        public static readonly DependencyProperty ErrorProperty = DependencyProperty.Register("Error", typeof(string), typeof(WizardPage), new PropertyMetadata(null));

        public ucWizard ParentWizard
        {
            get { return (ucWizard)GetValue(ParentWizardProperty); }
            set { SetValue(ParentWizardProperty, value); }
        }


        public string Error
        {
            get { return (string)GetValue(ErrorProperty); }
            set { SetValue(ErrorProperty, value); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private static void Load(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((WizardPage)d).Load();
        }
        
        /// <summary>
        /// Subclasses override these to block navigation; the base page never blocks it.
        /// </summary>
        public virtual bool isNextAllowed()
        {
            return true;
        }

        public virtual bool isPreviousAllowed()
        {
            return true;
        }

        public virtual void Load()
        {
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate first keeps the null check and the call on the same handler if
            // the last subscriber leaves in between.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
