/*
 * Code-behind for a WPF control that manages groups of prepared inserts. It creates, renames and
 * deletes groups, and adds, edits, copies, deletes and imports inserts within the selected group.
 * The insert buttons carry their insert in Tag, which each insert handler reads back. New and
 * edited inserts go through GetInsertControl, which maps the insert's runtime type to its settings
 * control. GetInsertDialog then hosts that control in a window. All state lives in
 * app.PreparedInsertsSettings, and the handlers that change it call Save before they return.
 */
using GongSolutions.Wpf.DragDrop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using norririo.liveboard.PreparedInserts.InsertSettingsUI;
using norririo.UI;
using norririo.UI.Helper;

namespace norririo.liveboard.PreparedInserts
{
    /// <summary>
    /// Interaction logic for ucPreparedInserts.xaml
    /// </summary>
    public partial class ucPreparedInserts : ucNorririoBase
    {
        /// <summary>
        /// The app, the selection and the type list are dependency properties, so XAML bindings can
        /// read and set them.
        /// </summary>
        public App app { get => (App)GetValue(appProperty); set => SetValue(appProperty, value); }

        public PreparedInsertGroup SelectedGroup { get => (PreparedInsertGroup)GetValue(SelectedGroupProperty); set => SetValue(SelectedGroupProperty, value); }
        public Type SelectedType { get => (Type)GetValue(SelectedTypeProperty); set => SetValue(SelectedTypeProperty, value); }
        /// <summary>
        /// Lists the insert kinds offered for creation. btnAddPreparedInsert instantiates whichever
        /// of them is in SelectedType.
        /// </summary>
        public List<Type> PreparedInsertTypes { get => (List<Type>)GetValue(PreparedInsertTypesProperty); set => SetValue(PreparedInsertTypesProperty, value); }

        public static readonly DependencyProperty appProperty = DependencyProperty.Register("app", typeof(App), typeof(ucPreparedInserts), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedGroupProperty = DependencyProperty.Register("SelectedGroup", typeof(PreparedInsertGroup), typeof(ucPreparedInserts), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedTypeProperty = DependencyProperty.Register("SelectedType", typeof(Type), typeof(ucPreparedInserts), new PropertyMetadata(null));
        public static readonly DependencyProperty PreparedInsertTypesProperty = DependencyProperty.Register("PreparedInsertTypes", typeof(List<Type>), typeof(ucPreparedInserts), new PropertyMetadata(null));

        public ucPreparedInserts()
        {
            app = Application.Current as App;
            // This list is filled before InitializeComponent, so it already exists when the XAML
            // loads. Every type here has a matching case in GetInsertControl. A type added here
            // without one makes btnAddPreparedInsert return without adding anything.
            PreparedInsertTypes = new List<Type>()
            {
                typeof(Inserts.Freetext),
                typeof(Inserts.FreetextTV),
                typeof(Inserts.FreetextMultilineTV),
                typeof(Inserts.Title),
                typeof(Inserts.MultilineTitle),
                typeof(Inserts.RichText),
                typeof(Inserts.Image),
                typeof(Inserts.Slideshow),
                typeof(Inserts.Video),
                typeof(Inserts.WeatherTV)
            };
            InitializeComponent();
        }

        /// <summary>
        /// The input box is prefilled with the current name and needs at least 3 characters. The
        /// name changes only if ShowDialog returns true, because GetValueOrDefault maps a null
        /// result to false.
        /// </summary>
        private void btnEditGroup_OnClick(object sender, RoutedEventArgs e)
        {
            if (SelectedGroup == null)
            {
                return;
            }
            var wd = new wdInputbox();
            wd.Prompt = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:group_name");
            wd.InputText = SelectedGroup.Name;
            wd.MinLength = 3;
            wd.FocusAllInput();
            if (wd.ShowDialog().GetValueOrDefault())
            {
                SelectedGroup.Name = wd.InputText;
            }
            app.PreparedInsertsSettings.Save();
        }

        private void btnDeleteGroup_OnClick(object sender, RoutedEventArgs e)
        {
            if (SelectedGroup == null)
            {
                return;
            }
            // The localized message is formatted with the group name and its insert count, and
            // answering No ends the handler.
            if (MessageBox.Show(
                        string.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:libo_really_delete_preparedInsertsGroup"), SelectedGroup.Name, SelectedGroup.Inserts.Count),
                        WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_group"),
                        MessageBoxButton.YesNo
                    ) == MessageBoxResult.No)
            {
                return;
            }
            // Every insert in the group is passed to DeleteInsertFromPlaylists before the group is
            // removed from Groups.
            foreach (var ins in SelectedGroup.Inserts)
            {
                app.PreparedInsertsSettings.DeleteInsertFromPlaylists(ins);
            }
            app.PreparedInsertsSettings.Groups.Remove(SelectedGroup);
            // Selection moves to the first remaining group, or to null when none is left. While it
            // is null, the group and insert handlers that check SelectedGroup return early.
            SelectedGroup = app.PreparedInsertsSettings.Groups.FirstOrDefault();
            app.PreparedInsertsSettings.Save();
        }

        private void btnAddGroup_OnClick(object sender, RoutedEventArgs e)
        {
            // A new group is created, added and selected only when the dialog confirms a name of
            // at least 3 characters.
            var wd = new wdInputbox();
            wd.Prompt = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:group_name");
            wd.MinLength = 3;
            if (wd.ShowDialog().GetValueOrDefault())
            {
                var newGroup = new PreparedInsertGroup();
                newGroup.Name = wd.InputText;
                app.PreparedInsertsSettings.Groups.Add(newGroup);
                SelectedGroup = newGroup;
            }
            app.PreparedInsertsSettings.Save();
        }

        private void btnToFeed1_OnClick(object sender, RoutedEventArgs e)
        {
            // The insert comes from the clicked button's Tag. If the sender is not a Button, or
            // the Tag is not a PreparedInsert, nothing happens.
            var ins = (sender as Button)?.Tag as PreparedInsert;
            if (ins == null)
            {
                return;
            }
            app.Feed1.ShowPreparedInsert(ins);
        }

        private void btnEditInsert_OnClick(object sender, RoutedEventArgs e)
        {
            var ins = (sender as Button)?.Tag as PreparedInsert;
            if (ins == null)
            {
                return;
            }
            // The settings control gets the stored insert itself, not a clone, and Save runs after
            // the modal dialog closes.
            var uc = GetInsertControl(ins);
            var wd = GetInsertDialog(uc);
            wd.ShowDialog();
            app.PreparedInsertsSettings.Save();
        }

        private void btnCopyInsert_OnClick(object sender, RoutedEventArgs e)
        {
            var ins = (sender as Button)?.Tag as PreparedInsert;
            if (ins == null)
            {
                return;
            }
            // The clone is made before the dialog opens. If the dialog is not confirmed, the clone
            // is dropped and never added to a group.
            var newins = ins.Clone();
            var wd = new wdInputDropdownbox();
            wd.MinLength = 2;
            wd.Prompt = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:name");
            // The proposed name adds a suffix, so "Intro" becomes "Intro (Copy)". The name must be
            // at least 2 characters.
            wd.InputText = ins.Name + " (Copy)";
            wd.DropdownPrompt = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:group");
            // Each group becomes a DropdownItem with the group in Tag, and the current group is
            // preselected.
            wd.Dropdownlist = app.PreparedInsertsSettings.Groups.Select(gp => new DropdownItem() { Text = gp.Name, Tag = gp }).Cast<object>().ToList();
            wd.SelectDropdownByTag(SelectedGroup);
            wd.Owner = Application.Current.MainWindow;
            wd.FocusAllInput();
            wd.ShowDialog();
            // DialogResult is a nullable bool, so only an explicit true counts as confirmation.
            if (wd.DialogResult != null && wd.DialogResult.Value == true)
            {
                newins.Name = wd.InputText;
                // If no DropdownItem is chosen, the copy goes to the selected group. When both are
                // null, the copy is not stored anywhere.
                var grp = (wd.DropdownValue as DropdownItem)?.Tag as PreparedInsertGroup ?? SelectedGroup;
                if (grp != null)
                {
                    grp.Inserts.Add(newins);
                }
            }
            app.PreparedInsertsSettings.Save();
        }

        private void btnDeleteInsert_OnClick(object sender, RoutedEventArgs e)
        {
            var ins = (sender as Button)?.Tag as PreparedInsert;
            // Both the insert and a selected group are required, because the insert is removed
            // from SelectedGroup, not from the group it was found in.
            if (ins == null || SelectedGroup == null)
            {
                return;
            }
            if (MessageBox.Show(
                        string.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:libo_delete_preparedInserts_text"), ins.Name),
                        WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:libo_delete_preparedInserts_caption"),
                        MessageBoxButton.YesNo
                    ) == MessageBoxResult.No)
            {
                return;
            }
            // The insert is removed from all playlists first, and only then from the group.
            app.PreparedInsertsSettings.DeleteInsertFromPlaylists(ins);
            SelectedGroup.Inserts.Remove(ins);
            app.PreparedInsertsSettings.Save();
        }

        private void btnAddPreparedInsert_OnClick(object sender, RoutedEventArgs e)
        {
            if (SelectedGroup == null || SelectedType == null)
            {
                return;
            }

            PreparedInsert ins = null;
            PreparedInsertUserControl uc = null;
            // Activator.CreateInstance calls the type's parameterless constructor, so default
            // names, file names and Info come from that constructor.
            ins = Activator.CreateInstance(SelectedType) as PreparedInsert;
            if (ins == null)
            {
                return;
            }
            uc = GetInsertControl(ins);
            if (uc == null)
            {
                return;
            }
            var wd = GetInsertDialog(uc);
            // Focus is requested on the name field before the modal dialog blocks.
            uc.FocusNameInput();
            wd.ShowDialog();
            SelectedGroup.Inserts.Add(ins);
            app.PreparedInsertsSettings.Save();
        }

        /// <summary>
        /// Returns null for a null insert or for a type with no case here. Each case builds the
        /// settings control for that insert type and assigns the insert to it.
        /// </summary>
        private PreparedInsertUserControl GetInsertControl(PreparedInsert insert)
        {
            if (insert == null)
            {
                return null;
            }
            PreparedInsertUserControl uc = null;
            switch (insert)
            {
                case Inserts.Freetext ins:
                    uc = new ucFreetext() { Insert = ins };
                    break;
                case Inserts.RichText ins:
                    uc = new ucRichText() { Insert = ins };
                    break;
                case Inserts.Slideshow ins:
                    uc = new ucSlideshow() { Insert = ins };
                    break;
                case Inserts.Video ins:
                    uc = new ucVideo() { Insert = ins };
                    break;
                case Inserts.Image ins:
                    uc = new ucImage() { Insert = ins };
                    break;
                case Inserts.FreetextTV ins:
                    uc = new ucFreetextTV() { Insert = ins };
                    break;
                case Inserts.FreetextMultilineTV ins:
                    uc = new ucFreetextMultilineTV() { Insert = ins };
                    break;
                case Inserts.Title ins:
                    uc = new ucTitle() { Insert = ins };
                    break;
                case Inserts.MultilineTitle ins:
                    uc = new ucMultilineTitle() { Insert = ins };
                    break;
                case Inserts.WeatherTV ins:
                    uc = new ucWeatherTV() { Insert = ins };
                    break;
            }
            return uc;
        }

        /// <summary>
        /// Returns null when there is no control. Otherwise it builds a 300 by 500 window owned by
        /// the main window, and the rich-text control gets a width of 500.
        /// </summary>
        private Window GetInsertDialog(PreparedInsertUserControl uc)
        {
            if (uc == null)
            {
                return null;
            }
            var wd = new wdGenericDisplay(uc);
            wd.Width = 300;
            wd.Height = 500;
            wd.Owner = Application.Current.MainWindow;
            if (uc is ucRichText)
            {
                wd.Width = 500;
            }
            return wd;
        }

        private void btnImportFolderContent_OnClick(object sender, RoutedEventArgs e)
        {
            // The import works only in display board mode, needs a selected group, and needs an
            // existing folder. A cancelled folder dialog leaves the path empty and ends the
            // handler.
            if (!app.IsDisplayBoardMode)
            {
                return;
            }
            if (SelectedGroup == null)
            {
                return;
            }
            var folderPath = "";
            var wd = new BRARETEC.WPF.FileDialogs.FolderBrowserDialog();
            if (wd.ShowDialog())
            {
                folderPath = wd.SelectedPath;
            }
            if (string.IsNullOrWhiteSpace(folderPath) || !System.IO.Directory.Exists(folderPath))
            {
                return;
            }

            // Only the top level of the folder is listed, without subfolders. Files are sorted by
            // full path with the default string comparison, and that sets the order in which
            // inserts are appended.
            var files = System.IO.Directory.EnumerateFiles(folderPath)
                .OrderBy(f => f)
                .ToList();

            var photoExts = new List<string>()
            {
                "png", "jpg", "bmp"
            };
            var videoExts = new List<string>()
            {
                "mp4", "wmv", "mov", "avi", "m4v"
            };

            var inserted = new List<string>();
            foreach (var file in files)
            {
                var exportFile = false;

                var name = System.IO.Path.GetFileNameWithoutExtension(file);

                // Matching lowercases the whole path first, so "Holiday.JPG" matches "jpg" and
                // becomes a Slideshow insert named "Holiday". Image files become Slideshow
                // inserts, not Image inserts.
                if (photoExts.Any(ext => file.ToLowerInvariant().EndsWith("." + ext)))
                {
                    var photoIns = new Inserts.Slideshow()
                    {
                        Path = file,
                        Name = name
                    };
                    SelectedGroup.Inserts.Add(photoIns);
                    exportFile = true;
                }
                else if (videoExts.Any(ext => file.ToLowerInvariant().EndsWith("." + ext)))
                {
                    var videoIns = new Inserts.Video()
                    {
                        Path = file,
                        Name = name
                    };
                    SelectedGroup.Inserts.Add(videoIns);
                    exportFile = true;
                }

                if (exportFile)
                {
                    inserted.Add(file);
                }
            }
            // Save runs once after all files are processed, even when no file matched.
            app.PreparedInsertsSettings.Save();
        }
    }
}
