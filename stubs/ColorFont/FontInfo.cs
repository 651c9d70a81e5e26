// Stand-in for ColorFont's FontInfo (not served): a font (family, size, style, stretch, weight,
// colour brush) that reports changes, applies itself to a text element or control and survives
// the binary and JSON serialization the print designer uses (as invariant strings).
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ColorFont
{
    [Serializable]
    public class FontInfo : INotifyPropertyChanged, ISerializable
    {
        [NonSerialized]
        private FontFamily family;
        private double size;
        [NonSerialized]
        private FontStyle style;
        [NonSerialized]
        private FontStretch stretch;
        [NonSerialized]
        private FontWeight weight;
        [NonSerialized]
        private SolidColorBrush brushColor;

        public FontInfo()
            : this(SystemFonts.MessageFontFamily, SystemFonts.MessageFontSize, FontStyles.Normal, FontStretches.Normal, FontWeights.Normal, new SolidColorBrush(Colors.Black))
        {
        }

        public FontInfo(FontFamily family, double size, FontStyle style, FontStretch stretch, FontWeight weight, SolidColorBrush brushColor)
        {
            this.family = family;
            this.size = size;
            this.style = style;
            this.stretch = stretch;
            this.weight = weight;
            this.brushColor = brushColor;
        }

        protected FontInfo(SerializationInfo info, StreamingContext context) : this()
        {
            foreach (var entry in info)
            {
                var text = Convert.ToString(entry.Value, System.Globalization.CultureInfo.InvariantCulture);
                switch (entry.Name)
                {
                    case nameof(Family): family = new FontFamily(text); break;
                    case nameof(Size): size = Convert.ToDouble(entry.Value, System.Globalization.CultureInfo.InvariantCulture); break;
                    case nameof(Style): style = (FontStyle)new FontStyleConverter().ConvertFromInvariantString(text); break;
                    case nameof(Stretch): stretch = (FontStretch)new FontStretchConverter().ConvertFromInvariantString(text); break;
                    case nameof(Weight): weight = (FontWeight)new FontWeightConverter().ConvertFromInvariantString(text); break;
                    case nameof(BrushColor): brushColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(text)); break;
                }
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public FontFamily Family { get => family; set => Set(ref family, value); }
        public double Size { get => size; set => Set(ref size, value); }
        public FontStyle Style { get => style; set => Set(ref style, value); }
        public FontStretch Stretch { get => stretch; set => Set(ref stretch, value); }
        public FontWeight Weight { get => weight; set => Set(ref weight, value); }

        public SolidColorBrush BrushColor
        {
            get => brushColor;
            set
            {
                Set(ref brushColor, value);
                OnPropertyChanged(nameof(Color));
            }
        }

        /// <summary>The colour of BrushColor, under its name where it has one.</summary>
        public FontColor Color => brushColor == null ? null : new FontColor(AvailableColors.NameOf(brushColor.Color), brushColor);

        /// <summary>Sets font and foreground of a TextBlock, TextElement or Control.</summary>
        public static void ApplyFont(DependencyObject target, FontInfo font)
        {
            if (target == null || font == null)
                return;
            if (font.Family != null)
                target.SetValue(TextElement.FontFamilyProperty, font.Family);
            if (font.Size > 0)
                target.SetValue(TextElement.FontSizeProperty, font.Size);
            target.SetValue(TextElement.FontStyleProperty, font.Style);
            target.SetValue(TextElement.FontStretchProperty, font.Stretch);
            target.SetValue(TextElement.FontWeightProperty, font.Weight);
            if (font.BrushColor != null)
                target.SetValue(TextElement.ForegroundProperty, font.BrushColor);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(nameof(Family), family?.Source);
            info.AddValue(nameof(Size), size);
            info.AddValue(nameof(Style), new FontStyleConverter().ConvertToInvariantString(style));
            info.AddValue(nameof(Stretch), new FontStretchConverter().ConvertToInvariantString(stretch));
            info.AddValue(nameof(Weight), new FontWeightConverter().ConvertToInvariantString(weight));
            info.AddValue(nameof(BrushColor), brushColor?.Color.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            OnPropertyChanged(name);
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
