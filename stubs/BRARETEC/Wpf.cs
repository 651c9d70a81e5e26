// Stands in for the maker's framework library (BRARETEC, formerly YG/Garvotix/Blenet): WPF helpers (dispatcher thread, dialogs, colours, images, commands).
using System;
using System.IO;
using System.Threading;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WpfDispatcher = System.Windows.Threading.Dispatcher;

namespace BRARETEC.Dispatcher
{
    /// <summary>A thread that runs its own WPF dispatcher until disposed.</summary>
    public class DispatcherThread : IDisposable
    {
        private readonly Thread _thread;

        public DispatcherThread(string name, bool background)
        {
            using (var ready = new ManualResetEventSlim(false))
            {
                _thread = new Thread(() =>
                {
                    Dispatcher = WpfDispatcher.CurrentDispatcher;
                    ready.Set();
                    WpfDispatcher.Run();
                });
                _thread.Name = name;
                _thread.IsBackground = background;
                _thread.SetApartmentState(ApartmentState.STA);
                _thread.Start();
                ready.Wait();
            }
        }

        public WpfDispatcher Dispatcher { get; private set; }

        public void Dispose()
        {
            if (Dispatcher != null && !Dispatcher.HasShutdownStarted)
                Dispatcher.InvokeShutdown();
        }
    }
}

namespace BRARETEC.Core.Dispatcher
{
    public static class DispatcherHelper
    {
        /// <summary>Runs the action on the dispatcher's thread (directly when already there).</summary>
        public static void InvokeIfRequired(WpfDispatcher dispatcher, Action action)
        {
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }

        /// <summary>Lets the current dispatcher process its pending work (e.g. repaint) before going on.</summary>
        public static void DoEvents()
        {
            var frame = new System.Windows.Threading.DispatcherFrame();
            WpfDispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                new System.Windows.Threading.DispatcherOperationCallback(f =>
                {
                    ((System.Windows.Threading.DispatcherFrame)f).Continue = false;
                    return null;
                }), frame);
            WpfDispatcher.PushFrame(frame);
        }
    }
}

namespace BRARETEC.WPF.FileDialogs
{
    /// <summary>Folder selection dialog for WPF programs (wraps the Windows Forms dialog).</summary>
    public class FolderBrowserDialog
    {
        public string SelectedPath { get; set; }

        /// <summary>True when a folder was chosen (callers use the result as a condition).</summary>
        public bool ShowDialog()
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.SelectedPath = SelectedPath ?? string.Empty;
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return false;
                SelectedPath = dialog.SelectedPath;
                return true;
            }
        }
    }
}

namespace BRARETEC.Controls
{
    /// <summary>A property grid showing the control's DataContext (settings pages).</summary>
    public class ucSettings : System.Windows.Controls.UserControl
    {
        public ucSettings()
        {
            PropertyGrid = new System.Windows.Forms.PropertyGrid();
            Content = new System.Windows.Forms.Integration.WindowsFormsHost { Child = PropertyGrid };
            DataContextChanged += (s, e) => PropertyGrid.SelectedObject = e.NewValue;
        }

        public System.Windows.Forms.PropertyGrid PropertyGrid { get; }
    }
}

namespace BRARETEC.Drawing
{
    public static class BitmapExtensions
    {
        /// <summary>Loads an image file fully into memory (the file is not kept open); null when missing.</summary>
        public static BitmapImage LoadImage(this string path)
        {
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
                return null;
            var image = new BitmapImage();
            using (var stream = new MemoryStream(File.ReadAllBytes(path)))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            image.Freeze();
            return image;
        }

        public static System.Drawing.Bitmap ToBitmap(this BitmapSource source)
        {
            using (var stream = new MemoryStream())
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(source));
                encoder.Save(stream);
                using (var bitmap = new System.Drawing.Bitmap(stream))
                {
                    return new System.Drawing.Bitmap(bitmap);
                }
            }
        }

        public static double BytesToMB(this long bytes)
        {
            return bytes / 1024d / 1024d;
        }
    }

    public static class Imaging
    {
        /// <summary>"#RRGGBB" or "#AARRGGBB" to a colour.</summary>
        public static Color HexToColor(string hex)
        {
            return (Color)ColorConverter.ConvertFromString(hex);
        }
    }
}

namespace BRARETEC.MVVM
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;

        public RelayCommand(Action<object> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
