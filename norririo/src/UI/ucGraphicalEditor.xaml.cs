/*
 * A WPF editor that lays out a design's print objects on a paper canvas drawn at Scale canvas
 * pixels per paper unit. Each PrintDrawObject stores model coordinates and owns a Container
 * element; the editor places that element at X*Scale, Y*Scale on cv_Paper, and dragging writes the
 * position back divided by Scale. The selected element is held in MovingObject and kept in step
 * with lst_Items in both directions. The property text boxes bind through MovingObject.Tag, so
 * changing the selection retargets them. A design must be assigned through CurrentDesign before
 * objects can be added or loaded.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using norririo.Printing.Pdos;
using norririo.resources;
using WPFLocalizeExtension.Extensions;


namespace norririo.UI
{
    public partial class ucGraphicalEditor : ucNorririoBase
    {
        public ucGraphicalEditor()
        {
            // The named elements, such as cv_Paper and the guide lines, exist only after
            // InitializeComponent, and the Scale setter below already uses them.
            InitializeComponent();

            DataContext = this;

            PaperWidth = 210;
            // The safe area starts as the whole sheet; the background picture is later sized from
            // it.
            SafeWidth = PaperWidth;
            PaperHeight = 297;
            SafeHeight = PaperHeight;

            // Setting Scale resizes the canvas: with Scale 3, the canvas is 630 by 891 pixels.
            // Pdos is still null here, so no objects are repositioned.
            Scale = 3;
            setupBinding();

            // Border is still 0 when the Scale setter calls scaleLines, so the lines are drawn
            // again once the real border is set.
            Border = 10;
            scaleLines();
        }

        public double PaperHeight { get; set; }
        public double PaperWidth { get; set; }
        public double SafeHeight { get; set; }
        public double SafeWidth { get; set; }
        public double Border { get; set; } 

        private double scale;
        /// <summary>
        /// Setting Scale resizes the canvas, pushes the new value into every object whose scale
        /// differs, and moves every container to its model position times the new scale. It then
        /// redraws the guide lines, so zooming never changes model coordinates.
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set
            {
                scale = value;
                OnPropertyChanged("Scale");
                cv_Paper.Width = PaperWidth * Scale;
                cv_Paper.Height = PaperHeight * Scale;
                if (Pdos != null)
                {
                    foreach (var pdo in Pdos)
                    {
                        if (pdo.Scale != Scale)
                        {
                            pdo.Scale = Scale;
                        }
                        Canvas.SetLeft(pdo.Container, pdo.X*Scale);
                        Canvas.SetTop(pdo.Container, pdo.Y*Scale);
                    }
                }
                scaleLines();
            }
        }

        private PrintDesign currentDesign;
        /// <summary>
        /// Assigning null empties the canvas and the list, while a design replaces the canvas
        /// content with that design's objects. No change notification is raised for this property.
        /// </summary>
        public PrintDesign CurrentDesign
        {
            get { return currentDesign; }
            set
            {
                currentDesign = value;
                if (currentDesign == null)
                {
                    cv_Paper.Children.Clear();
                    generateLevelList();
                }
                else
                {
                    LoadPdos(currentDesign.Pdos);
                }
            }
        }

        private FrameworkElement movingObject;
        /// <summary>
        /// The field is assigned before the list selection is set. Setting SelectedItem can
        /// re-enter lst_Items_SelectionChanged, which then already sees the new element. Raising
        /// the notification and rebuilding the bindings retargets every property box to the new
        /// object's Tag.
        /// </summary>
        public FrameworkElement MovingObject
        {
            get { return movingObject; }
            set
            {
                movingObject = value;
                if (movingObject != null)
                {
                    lst_Items.SelectedItem = movingObject.Tag;
                    ((PrintDrawObject) MovingObject.Tag).PropertyChanged += new PropertyChangedEventHandler(UCGraphicalEditor_PropertyChanged);
                }
                else
                {
                    lst_Items.SelectedIndex = -1;
                }
                OnPropertyChanged("MovingObject");
                setupBinding();
            }
        }

        #region Properties

        /// <summary>
        /// Returns a new list sorted by Level on each read, or null without a design. Changes to
        /// the returned list do not reach the design.
        /// </summary>
        public List<PrintDrawObject> Pdos
        {
            get
            {
                if (currentDesign == null)
                {
                    return null;
                }
                return currentDesign.Pdos.OrderBy(e => e.Level).ToList();
            }
        }
        #endregion

        /// <summary>
        /// Inner lines mark the border inset and outer lines mark the sheet edge, all in canvas
        /// pixels. With Border 10, Scale 3 and a 210 by 297 sheet, the top line is at y 30, the
        /// bottom line at (297-10)*3 = 861, and the right line at (210-10)*3 = 600.
        /// </summary>
        private void scaleLines()
        {
            ln_top.X1 = 0;
            ln_top.X2 = PaperWidth*Scale;
            ln_top.Y1 = Border*Scale;
            ln_top.Y2 = Border*Scale;

            ln_outertop.X1 = 0;
            ln_outertop.X2 = PaperWidth * Scale;
            ln_outertop.Y1 = 0;
            ln_outertop.Y2 = 0;



            ln_bottom.X1 = 0;
            ln_bottom.X2 = PaperWidth*Scale;
            ln_bottom.Y1 = (PaperHeight - Border)*Scale;
            ln_bottom.Y2 = (PaperHeight - Border)*Scale;

            ln_outerbottom.X1 = 0;
            ln_outerbottom.X2 = PaperWidth * Scale;
            ln_outerbottom.Y1 = PaperHeight * Scale;
            ln_outerbottom.Y2 = PaperHeight * Scale;


            ln_left.X1 = Border*Scale;
            ln_left.X2 = Border*Scale;
            ln_left.Y1 = 0;
            ln_left.Y2 = PaperHeight*Scale;

            ln_outerleft.X1 = 0;
            ln_outerleft.X2 = 0;
            ln_outerleft.Y1 = 0;
            ln_outerleft.Y2 = PaperHeight * Scale;

            ln_right.X1 = (PaperWidth - Border)*Scale;
            ln_right.X2 = (PaperWidth - Border)*Scale;
            ln_right.Y1 = 0;
            ln_right.Y2 = PaperHeight*Scale;

            ln_outerright.X1 = PaperWidth * Scale;
            ln_outerright.X2 = PaperWidth * Scale;
            ln_outerright.Y1 = 0;
            ln_outerright.Y2 = PaperHeight * Scale;

        }

        /// <summary>
        /// Every path starts at MovingObject, so one notification for MovingObject updates all
        /// boxes. When nothing is selected, the paths resolve to nothing. The PropertyChanged
        /// trigger writes each keystroke straight into the selected object. X and Y are shown with
        /// one decimal.
        /// </summary>
        private void setupBinding()
        {
            DataContext = this;
            Binding bnd = new Binding("MovingObject.Tag.Width"){Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged};
            txt_Width.SetBinding(TextBox.TextProperty, bnd);

            bnd = new Binding("MovingObject.Tag.Height") { Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            txt_Height.SetBinding(TextBox.TextProperty, bnd);

            bnd = new Binding("MovingObject.Tag.X") { Source = this, StringFormat = "F1", UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            txt_X.SetBinding(TextBox.TextProperty, bnd);

            bnd = new Binding("MovingObject.Tag.Y") { Source = this, StringFormat = "F1", UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            txt_Y.SetBinding(TextBox.TextProperty, bnd);

            bnd = new Binding("MovingObject.Tag.Level") { Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            txt_Level.SetBinding(TextBox.TextProperty, bnd);

            // The Text assignment is replaced at once by the binding that follows, which keeps the
            // box tied to Scale.
            txt_Scale.Text = Scale.ToString();
            bnd = new Binding("Scale") { Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            txt_Scale.SetBinding(TextBox.TextProperty, bnd);
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string info)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            // Event will be null if there are no subscribers
            if (handler != null)
            {
                // Use the () operator to raise the event.
                handler(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// This handler is attached to the selected object when it becomes MovingObject. Edits to X
        /// or Y, such as through the bound boxes, move the selected element on the canvas by the
        /// same Scale conversion the drag uses.
        /// </summary>
        private void UCGraphicalEditor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var pdo = (PrintDrawObject) sender;
            if (MovingObject == null)
            {
                return;
            }
            switch (e.PropertyName)
            {
                case "X":
                    Canvas.SetLeft(MovingObject, pdo.X*Scale);
                    break;
                case "Y":
                    Canvas.SetTop(MovingObject, pdo.Y*Scale);
                    break;
                    
            }

            // Refreshing re-renders the list entries so a changed level shows in the list.
            if (e.PropertyName == "Level")
            {
                lst_Items.Items.Refresh();
            }
        }
 
        /// <summary>
        /// The list is rebuilt from the canvas children, not from the design, so every child of
        /// cv_Paper must carry a PrintDrawObject in its Tag, or the cast throws. Lower levels come
        /// first.
        /// </summary>
        private void generateLevelList()
        {
            lst_Items.Items.Clear();
            List<FrameworkElement> tmpÜbjects = new List<FrameworkElement>();
            foreach (FrameworkElement fwe in cv_Paper.Children)
            {
                tmpÜbjects.Add(fwe);
            }
            var list = tmpÜbjects.OrderBy(e => ((PrintDrawObject)e.Tag).Level);
           
            foreach (FrameworkElement fwe in list)
            {
                lst_Items.Items.Add(fwe.Tag);
            }
           
        }

        /// <summary>
        /// Removes the highlight from the old object, then highlights the new one and shows its own
        /// settings control in bd_Settings. A cleared selection empties that panel.
        /// </summary>
        private void lst_Items_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MovingObject != null)
            {
                ((PrintDrawObject) MovingObject.Tag).LightDown();
            }
            if (lst_Items.SelectedItem != null)
            {
                MovingObject = ((PrintDrawObject) lst_Items.SelectedItem).Container;
            }
            else
            {
                MovingObject = null;
            }
            if (MovingObject != null)
            {
                ((PrintDrawObject) MovingObject.Tag).LightUp();
                bd_Settings.Child = ((PrintDrawObject) MovingObject.Tag).SettingsUC;
            }
            else
            {
                bd_Settings.Child = null;
            }
        }

        private void btn_MoveSubmit_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Writes the level-sorted list into test.dat in the current working directory, replacing
        /// any existing file.
        /// </summary>
        private void btn_Save_Click(object sender, RoutedEventArgs e)
        {
            FileStream s = new FileStream("test.dat", FileMode.Create);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(s, Pdos);
            s.Close();
        }

        /// <summary>
        /// Puts each object's container onto cv_Paper at its scaled model position. It then
        /// rebuilds the list and the bindings.
        /// </summary>
        public void LoadPdos(ObservableCollection<PrintDrawObject> pdlist)
        {
            cv_Paper.Children.Clear();
            foreach (var pdObject in pdlist)
            {
                // A WPF element can have only one parent, so a container still hosted by another
                // canvas is detached first, or Add would throw. The cast assumes that parent is a
                // Canvas.
                if (pdObject.Container.Parent != null)
                {
                    ((Canvas) pdObject.Container.Parent).Children.Remove(pdObject.Container);
                }
                cv_Paper.Children.Add(pdObject.Container);
                Canvas.SetLeft(pdObject.Container, pdObject.X*Scale);
                Canvas.SetTop(pdObject.Container, pdObject.Y*Scale);
            }
            generateLevelList();
            setupBinding();
        }

        /// <summary>
        /// Reads test.dat back through PdoListBinder. The loaded objects then replace the current
        /// design's contents and are shown on the canvas.
        /// </summary>
        private void btn_Load_Click(object sender, RoutedEventArgs e)
        {
            FileStream s = new FileStream("test.dat", FileMode.Open);
            BinaryFormatter formatter = new BinaryFormatter { Binder = new PdoListBinder() };
            List<PrintDrawObject> pdoList = (List<PrintDrawObject>)formatter.Deserialize(s);
            s.Close();
            if (currentDesign == null)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:graphicalEditor_no_design"));
                return;
            }
            currentDesign.Pdos.Clear();
            foreach (var pdObject in pdoList)
            {
                currentDesign.Pdos.Add(pdObject);
            }
            LoadPdos(currentDesign.Pdos);
            generateLevelList();
        }

        /// <summary>
        /// Delete removes the selected element from both the canvas and the design, so the two stay
        /// in step. The list is then rebuilt from the canvas.
        /// </summary>
        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete && MovingObject != null)
            {
                cv_Paper.Children.Remove(MovingObject);
                currentDesign.Pdos.Remove((PrintDrawObject) MovingObject.Tag);
                this.bd_Settings.Child = null;
                generateLevelList();
            }
        }

        /// <summary>
        /// Runs when the control unloads. ReloadHandles does the reverse when it loads again,
        /// touching only the image objects.
        /// </summary>
        private void UnloadHandles()
        {
            if (currentDesign != null && currentDesign.Pdos != null)
            {
                foreach (var drawObject in currentDesign.Pdos)
                {
                    if(drawObject is PrintImage)
                    {
                        ((PrintImage)drawObject).ReleaseHandle();
                    }
                }
            }
        }

        private void ucNorririoBase_Unloaded(object sender, RoutedEventArgs e)
        {
            UnloadHandles();
        }

        private void btn_AlignLeft_Click(object sender, RoutedEventArgs e)
        {
            if (MovingObject != null && MovingObject.Tag != null)
            {
                ((PrintDrawObject)MovingObject.Tag).Alignment = HorizontalAlignment.Left;
            }
        }

        private void btn_AlignCenter_Click(object sender, RoutedEventArgs e)
        {
            if (MovingObject != null && MovingObject.Tag != null)
            {
                ((PrintDrawObject)MovingObject.Tag).Alignment = HorizontalAlignment.Center;
            }
        }


        private void btn_AlignRight_Click(object sender, RoutedEventArgs e)
        {
            if (MovingObject != null && MovingObject.Tag != null)
            {
                ((PrintDrawObject)MovingObject.Tag).Alignment = HorizontalAlignment.Right;
            }
        }

        /// <summary>
        /// Computes the left edge that centres the object horizontally: with PaperWidth 210 and
        /// Width 50, newX is 105 - 25 = 80. This value is written both to the element and to the
        /// model.
        /// </summary>
        private void btn_CenterPdo_Click(object sender, RoutedEventArgs e)
        {
            if (MovingObject == null || MovingObject.Tag == null)
            {
                return;
            }
            PrintDrawObject tag = (PrintDrawObject) MovingObject.Tag;
            double newX = PaperWidth/2 - tag.Width/2;
            Canvas.SetLeft(MovingObject, newX);
            tag.X = newX;
        }



        /// <summary>
        /// Arrow keys step a numeric box by 0.1. Parsing and formatting both use the current
        /// culture, so "12.3" becomes "12.4" on Up. Text that does not parse is left alone.
        /// </summary>
        private void txtParams_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                if (sender is ClickSelectTextBox)
                {
                    var tb = (ClickSelectTextBox)sender as TextBox;
                    double value;
                    if (!double.TryParse(tb.Text, out value)) return;
                    if (e.Key == Key.Up) value += 0.1;
                    if (e.Key == Key.Down) value -= 0.1;
                    string stringValue = value.ToString("F1", CultureInfo.CurrentCulture);
                    tb.Text = stringValue;
                }
            }
        }

        /// <summary>
        /// Each new object is created with the current Scale so it matches the canvas zoom from the
        /// start.
        /// </summary>
        private void Btn_Line_OnClick(object sender, RoutedEventArgs e)
        {

            var pdo = new PrintLine(Scale);
            AddPdo(pdo);
        }

        private void Btn_DBtable_OnClick(object sender, RoutedEventArgs e)
        {
            var pdo = new PrintDBtable(Scale);
            AddPdo(pdo);
        }

        private void Btn_QRcode_OnClick(object sender, RoutedEventArgs e)
        {
            var pdo = new PrintQRCode(Scale);
            AddPdo(pdo);
        }

        private void Btn_Digiregman_QRcode_OnClick(object sender, RoutedEventArgs e)
        {
            var pdo = new PrintDigiRegmanQRCode(Scale);
            AddPdo(pdo);
        }
        private void btn_Barcode_Click(object sender, RoutedEventArgs e)
        {
            var pdo = new PrintBarcode(Scale);
            AddPdo(pdo);
        }

        private void ReloadHandles()
        {
            if (currentDesign != null && currentDesign.Pdos != null)
            {
                foreach (var drawObject in currentDesign.Pdos)
                {
                    if (drawObject is PrintImage)
                    {
                        ((PrintImage)drawObject).ReloadHandle();
                    }
                }
            }
        }
        private void UcGraphicalEditor_OnLoaded(object sender, RoutedEventArgs e)
        {
            ReloadHandles();
        }

        /// <summary>
        /// Without a design, a localized message is shown and nothing is added. Otherwise the
        /// object joins the design and the canvas before the list is rebuilt, because the list is
        /// read from the canvas.
        /// </summary>
        private void AddPdo(PrintDrawObject pdo)
        {
            if (currentDesign == null)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:graphicalEditor_no_design"));
                return;
            }

            currentDesign.Pdos.Add(pdo);
            cv_Paper.Children.Add(pdo.Container);
            generateLevelList();
        }

        private void btn_Picture_Click(object sender, RoutedEventArgs e)
        {
            var pdo = new PrintImage(Scale);
            // The picture is added only if its container received a child.
            if (pdo.Container.Child != null)
            {
                AddPdo(pdo);
            }
        }
        private void btn_Rectangle_Click(object sender, RoutedEventArgs e)
        {
            var pdo = new PrintRectangle(Scale);
            AddPdo(pdo);
        }
        private void btn_Freetext_Click(object sender, RoutedEventArgs e)
        {
            var pdo = new PrintFreetext(Scale);
            AddPdo(pdo);
        }

        private void btn_Formula_Click(object sender, RoutedEventArgs e)
        {
            var pdo = new PrintFormula(Scale);
            AddPdo(pdo);
        }
        private void btn_Replace_Click(object sender, RoutedEventArgs e)
        {
            var pdo = new PrintReplace(Scale);
            AddPdo(pdo);
        }

        private void btn_Iterator_Click(object sender, RoutedEventArgs e)
        {
            var pdo = new PrintIterator(Scale);
            AddPdo(pdo);
        }

        private void btn_DBtext_Click(object sender, RoutedEventArgs e)
        {
            var pdo = new PrintDBtext(Scale);
            AddPdo(pdo);
        }

        private void btn_BackgroundPicture_Click(object sender, RoutedEventArgs e)
        {
            var pdo = new PrintBGImage(Scale);
            if (pdo.Container.Child != null)
            {
                AddPdo(pdo);
                // The size is applied after adding, so the background covers the safe area, which
                // defaults to the full sheet.
                pdo.Width = SafeWidth;
                pdo.Height = SafeHeight;
            }
        }

        /// <summary>
        /// While the left button is held, the element's top-left follows the cursor, less the
        /// offset where it was grabbed. Each axis is checked separately and left unchanged if it
        /// would leave the canvas. For example, with the cursor at x 150, a grab offset of 20 and
        /// Scale 3, the left edge becomes 130 and X becomes about 43.3.
        /// </summary>
        private void cv_Paper_MouseMove(object sender, MouseEventArgs e)
        {
            if (MovingObject == null)
            {
                return;
            }
            if (e.LeftButton == MouseButtonState.Pressed)
            {

                double posX = e.GetPosition(cv_Paper).X - FirstXPos;
                double posY = e.GetPosition(cv_Paper).Y - FirstYPos;

                PrintDrawObject pdo = (PrintDrawObject)MovingObject.Tag;
                if (posX > 0)
                {
                    if (posX < cv_Paper.Width - MovingObject.DesiredSize.Width)
                    {
                        Canvas.SetLeft(MovingObject, posX);
                        pdo.X = posX / Scale;
                    }
                }
                if (posY > 0)
                {
                    if (posY < cv_Paper.Height - MovingObject.DesiredSize.Height)
                    {
                        Canvas.SetTop(MovingObject, posY);
                        pdo.Y = posY / Scale;
                    }
                }
                // Raising this notification re-reads the bound boxes, so X and Y update while
                // dragging.
                OnPropertyChanged("MovingObject");
            }
        }

        /// <summary>
        /// Returns the canvas-space position. Canvas.GetLeft and GetTop give NaN for an element
        /// that was never positioned.
        /// </summary>
        private Point getPosition(FrameworkElement element)
        {
            return new Point(Canvas.GetLeft(element), Canvas.GetTop(element));
        }
        /// <summary>
        /// These two fields hold the grabbed element's top-left in canvas pixels at press time.
        /// </summary>
        double firstArrowXPos;
        double firstArrowYPos;
        /// <summary>
        /// These two fields hold the grab offset inside the element, which the drag subtracts from
        /// the cursor position.
        /// </summary>
        private double FirstXPos;
        private double FirstYPos;
        private void cv_Paper_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MovingObject != null)
            {
                ((PrintDrawObject) MovingObject.Tag).LightDown();
            }
            MovingObject = null;
            // The loop keeps the last child under the mouse. Later children are drawn on top, so
            // the topmost element is picked. Clicking empty paper leaves the selection cleared.
            foreach (FrameworkElement fwe in ((Canvas)sender).Children)
            {
                if (fwe.IsMouseOver)
                {
                    MovingObject = fwe;
                }
            }
            if (MovingObject != null)
            {
                FirstXPos = e.GetPosition(MovingObject).X;
                FirstYPos = e.GetPosition(MovingObject).Y;
                
                firstArrowXPos = e.GetPosition(cv_Paper).X - FirstXPos;
                firstArrowYPos = e.GetPosition(cv_Paper).Y - FirstYPos;
                ((PrintDrawObject) MovingObject.Tag).LightUp();
                bd_Settings.Child = ((PrintDrawObject) MovingObject.Tag).SettingsUC;
                lst_Items.Focus();
            }
            else
            {
                bd_Settings.Child = null;
            }
        }

        private void cv_Paper_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // After a drag or click, the list is re-rendered so its entries reflect the changed
            // objects.
            lst_Items.Items.Refresh();
        }
    }
}
