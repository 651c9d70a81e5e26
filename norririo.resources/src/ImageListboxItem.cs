/*
 * List item that shows an image 30 units high beside one or two lines of text, and carries an
 * arbitrary Value. The three-argument constructor turns a resource path into a pack URI and
 * derives the text lines from the value according to ValueType. It then calls Initialize, which
 * loads the bitmap and builds a horizontal panel holding the image and a vertical panel of two
 * text blocks.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace norririo.resources
{
    public class ImageListboxItem : ListBoxItem
    {
        private TextBlock firstlineTB;
        private StackPanel mainstack;
        private TextBlock secondlineTB;
        private StackPanel textstack;

        /// <summary>
        /// Leaves Img and the panels unset; only the three-argument constructor builds the visuals.
        /// </summary>
        public ImageListboxItem()
        { }

        public ImageListboxItem(object val, string path, ValueType type)
        {
            var fullPath = new Uri("pack://application:,,," + path);
            this.Value = val;
            var firstLine = "";
            var secondLine = "";

            if (type == ValueType.Path)
            {
                // For a value such as "C:\data\run.csv", the first line is "run.csv" and the
                // second is "C:\data".
                firstLine = Path.GetFileName((string)val);
                secondLine = Path.GetDirectoryName((string)val);
            }

            if (type == ValueType.SingleLineString)
            {
                // A single-line string fills only the first text block; the second stays empty.
                firstLine = (string)val;
            }

            Initialize(firstLine, fullPath, secondLine);
        }

        public enum ValueType
        {
            Path,
            SingleLineString,
            DoubleLineString
        }

        public Image Img { get; set; }

        public object Value { get; set; }

        /// <summary>
        /// Returns the Value's text instead of the item's visual content.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        private void Initialize(string firstline, ImageSource img, string secondline = "")
        {
            Img = new Image();
            mainstack = new StackPanel();
            textstack = new StackPanel();
            this.Content = mainstack;
            mainstack.Children.Add(Img);

            firstlineTB = new TextBlock();
            secondlineTB = new TextBlock();
            firstlineTB.Text = firstline;
            if (secondline != "")
            {
                secondlineTB.Text = secondline;
            }
            firstlineTB.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            // Thickness is a struct, so the margin is copied, changed and assigned back; the same
            // left margin of 4 is then given to both lines.
            var margin = firstlineTB.Margin;
            margin.Left = 4;
            firstlineTB.Margin = margin;
            firstlineTB.FontSize = 14;
            secondlineTB.Margin = margin;
            secondlineTB.FontSize = 12;

            Img.Source = img;
            mainstack.Orientation = System.Windows.Controls.Orientation.Horizontal;
            Img.Height = 30;

            textstack.Orientation = System.Windows.Controls.Orientation.Vertical;
            textstack.Children.Add(firstlineTB);
            textstack.Children.Add(secondlineTB);
            mainstack.Children.Add(textstack);
        }

        /// <summary>
        /// UriSource is set between BeginInit and EndInit, as BitmapImage requires, before the
        /// image is passed on to the visual builder.
        /// </summary>
        private void Initialize(string firstline, Uri fulluri, string secondline = "")
        {
            var img = new BitmapImage();
            img.BeginInit();
            img.UriSource = fulluri;
            img.EndInit();
            Initialize(firstline, img, secondline);
        }
    }
}
