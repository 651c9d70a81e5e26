/*
 * Previews a text display as a fixed number of padded lines held in Lines, with the control as its
 * own DataContext, and switches between the line view and an advertisement view.
 * SetNumLinesAndChars fixes the line count and width that FillClear uses to append blank lines.
 * Text and Clear switch back to the line view, while Advertising switches to the advertisement
 * view. Until SetNumLinesAndChars runs, the line count is zero and no blank lines are appended.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using norririo.resources;

namespace norririo.competition.ExternalDevices.DisplayOutput
{
    /// <summary>
    /// Interaction logic for ucTextDisplayPreview.xaml
    /// </summary>
    public partial class ucTextDisplayPreview : UserControl
    {
        /// <summary>
        /// Both stay zero until SetNumLinesAndChars is called.
        /// </summary>
        int _numLines;
        int _numChars;
        public ObservableList<string> Lines { get; private set; }

        public static readonly DependencyProperty AdvertisingActiveProperty
            = DependencyProperty.Register("AdvertisingActive", typeof(bool), typeof(ucTextDisplayPreview)
            , new PropertyMetadata(false));
        public static readonly DependencyProperty AdvertisingIDProperty
            = DependencyProperty.Register("AdvertisingID", typeof(int), typeof(ucTextDisplayPreview)
            , new PropertyMetadata(0));


        public ucTextDisplayPreview()
        {
            Lines = new ObservableList<string>();
            InitializeComponent();
            this.DataContext = this;
            AdvertisingActive = false;
            LinesView.Visibility = Visibility.Visible;
            AdvertisementView.Visibility = Visibility.Hidden;
            AdvertisingID = 0;
        }

        public bool AdvertisingActive
        {
            get => (bool)GetValue(AdvertisingActiveProperty);
            set => SetValue(AdvertisingActiveProperty, value);
        }
        public int AdvertisingID
        {
            get => (int)GetValue(AdvertisingIDProperty);
            set => SetValue(AdvertisingIDProperty, value);
        }
        /// <summary>
        /// The lines are replaced with blank ones, so the line view is empty when it is shown
        /// again.
        /// </summary>
        public void Advertising(int ID)
        {
            AdvertisingID = ID;
            AdvertisingActive = true;
            AdvertisementView.Visibility = Visibility.Visible;
            LinesView.Visibility = Visibility.Hidden;
            Lines.Clear();
            FillClear();
        }

        public void SetNumLinesAndChars(int numLines, int numChars)
        {
            _numLines = numLines;
            _numChars = numChars;
            // When there are at least as many lines as needed, only the first numLines are kept;
            // for example, three lines with numLines 1 keep the first one. Otherwise blank lines
            // are appended, so an empty list with (1, 10) gets one string of ten spaces. Existing
            // lines are not re-padded to the new width.
            if (Lines.Count >= _numLines)
            {
                // Take is lazy, so it is copied with ToList before Clear runs or the result would be
                // empty.
                var newLines = Lines.Take(_numLines).ToList();
                Lines.Clear();
                Lines.Add(newLines);
            }
            else
            {
                FillClear();
            }
        }

        private void FillClear()
        {
            // Lines are only ever appended, starting from the current count, so any surplus lines
            // remain.
            for (int i = Lines.Count; i < _numLines; i++)
                Lines.Add("".PadRight(_numChars));
        }

        public void Text(List<string> lines)
        {
            // Lines beyond _numLines are kept, and the given strings are not padded to _numChars.
            // For example, DradetraLight's single "GREEN" with one line needs no blank lines.
            Lines.Clear();
            Lines.Add(lines);
            AdvertisingActive = false;
            LinesView.Visibility = Visibility.Visible;
            AdvertisementView.Visibility = Visibility.Hidden;
            AdvertisingID = 0;
            FillClear();
        }

        public void Clear()
        {
            // Afterwards the preview holds exactly _numLines blank lines of _numChars spaces each.
            Lines.Clear();
            AdvertisingActive = false;
            LinesView.Visibility = Visibility.Visible;
            AdvertisementView.Visibility = Visibility.Hidden;
            AdvertisingID = 0;
            FillClear();
        }
    }
}
