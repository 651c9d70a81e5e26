using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using norririo.resources;
using norririo.resources.Annotations;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;

namespace norririo.Printing.Pdos
{
    /// <summary>
    /// One certificate or registration card layout: its drawing objects and, for registration
    /// cards, the card size and paddings in mm that RegistrationcardPrint lays the cards out with.
    /// </summary>
    [Serializable]
    public class PrintDesign : INotifyPropertyChanged
    {
        private string name;
        private DesignType type;
        private bool isCertificateType;
        // A new design starts as an A6 card in landscape; certificates are always printed on A4.
        private int width = 148;
        private int heigth = 105;
        private int leftpadding;
        private int toppadding;

        [NonSerialized]
        private bool isDirty;

        public PrintDesign()
        {
            Pdos = new ObservableCollection<PrintDrawObject>();
        }

        public string Name
        {
            get => name;
            set { name = value; OnPropertyChanged(); }
        }

        public DesignType Type
        {
            get => type;
            set { type = value; OnPropertyChanged(); }
        }

        public bool IsCertificateType
        {
            get => isCertificateType;
            set { isCertificateType = value; OnPropertyChanged(); }
        }

        public int Width
        {
            get => width;
            set { width = value; OnPropertyChanged(); }
        }

        public int Heigth
        {
            get => heigth;
            set { heigth = value; OnPropertyChanged(); }
        }

        public int Leftpadding
        {
            get => leftpadding;
            set { leftpadding = value; OnPropertyChanged(); }
        }

        public int Toppadding
        {
            get => toppadding;
            set { toppadding = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Set by the editors on any change and cleared after saving or declining to save; it is
        /// not written to the file.
        /// </summary>
        public bool IsDirty
        {
            get => isDirty;
            set => isDirty = value;
        }

        public ObservableCollection<PrintDrawObject> Pdos { get; set; }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The set of designs the certificate or registration card editor works on. It is saved and
    /// loaded as a whole through a file dialog; the drawing objects serialize themselves.
    /// </summary>
    [Serializable]
    public class PrintFile
    {
        public PrintFile()
        {
            PrintDesigns = new ObservableCollection<PrintDesign>();
        }

        public ObservableCollection<PrintDesign> PrintDesigns { get; set; }

        private static string GetFilter(PrintFileType type)
        {
            return type == PrintFileType.Certificate
                ? "Certificate designs (*.ncd)|*.ncd"
                : "Registration card designs (*.nrd)|*.nrd";
        }

        /// <summary>
        /// Asks for a file name and writes every design. Returns false when the dialog is
        /// cancelled or the file cannot be written.
        /// </summary>
        public bool SaveToFile(PrintFileType type)
        {
            var dlg = new SaveFileDialog { Filter = GetFilter(type) };
            if (dlg.ShowDialog() != true)
            {
                return false;
            }

            try
            {
                using (var fs = new FileStream(dlg.FileName, FileMode.Create))
                {
                    new BinaryFormatter().Serialize(fs, PrintDesigns.ToList());
                }
                foreach (var pd in PrintDesigns)
                {
                    pd.IsDirty = false;
                }
                return true;
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog("PrintFile", "Unable to save designs: " + e, GlobalLogLevel.Error);
                return false;
            }
        }

        /// <summary>
        /// Asks for a file and replaces the designs held with the ones read from it. Returns false
        /// (and keeps the current designs) when the dialog is cancelled or the file is unreadable.
        /// </summary>
        public bool LoadFromFile(PrintFileType type)
        {
            var dlg = new OpenFileDialog { Filter = GetFilter(type) };
            if (dlg.ShowDialog() != true)
            {
                return false;
            }

            try
            {
                System.Collections.Generic.List<PrintDesign> designs;
                using (var fs = new FileStream(dlg.FileName, FileMode.Open, FileAccess.Read))
                {
                    designs = (System.Collections.Generic.List<PrintDesign>)new BinaryFormatter { Binder = new PdoListBinder() }.Deserialize(fs);
                }
                PrintDesigns.Clear();
                foreach (var pd in designs)
                {
                    PrintDesigns.Add(pd);
                }
                return true;
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog("PrintFile", "Unable to load designs: " + e, GlobalLogLevel.Error);
                return false;
            }
        }
    }

    /// <summary>
    /// Admits only the types saved designs and draw object lists hold: the designs, the draw
    /// objects, their fonts and replacements, lists, observable collections and pairs of these,
    /// enums and primitives.
    /// </summary>
    internal class PdoListBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            var type = Type.GetType(typeName + ", " + assemblyName);
            if (type != null && IsAdmitted(type))
            {
                return type;
            }
            throw new SerializationException("No type of a design or draw object list: " + typeName);
        }

        private static bool IsAdmitted(Type type)
        {
            if (type.IsArray)
            {
                return IsAdmitted(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                var definition = type.GetGenericTypeDefinition();
                // an ObservableCollection also writes its private nested SimpleMonitor
                return (definition == typeof(List<>) || definition == typeof(KeyValuePair<,>) || definition == typeof(ObservableCollection<>)
                        || definition.DeclaringType == typeof(ObservableCollection<>) && definition.Name == "SimpleMonitor")
                       && type.GetGenericArguments().All(IsAdmitted);
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(object) || type == typeof(PrintDesign)
                   || typeof(PrintDrawObject).IsAssignableFrom(type) || type == typeof(global::ColorFont.FontInfo) || type == typeof(ucReplace.Replacement);
        }
    }
}
