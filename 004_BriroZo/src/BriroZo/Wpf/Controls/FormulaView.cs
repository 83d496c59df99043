/*
 * Abstract base for formula display controls. Subclasses supply a nullable numeric Result and a
 * formatted FormatString. The base holds the unit, number format, result label and result color
 * shared by every formula, and raises INotifyPropertyChanged events for them. Each of these
 * setters goes through SetProperty, which notifies the changed property and then FormatString, so
 * a binding on the rendered formula refreshes whenever any of its inputs changes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using System.Windows.Controls;

namespace BriroZo.Wpf.Controls
{
    public abstract partial class FormulaView
        : UserControl, INotifyPropertyChanged
    {
        public FormulaView()
        {
            InitializeComponent();
        }

        public abstract double? Result { get; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for propertyName first, then once for each name in alsoNotify, in
        /// the order given.
        /// </summary>
        protected void OnPropertyChanged(
            [CallerMemberName] string propertyName = null
            , params string[] alsoNotify)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            alsoNotify.ForEach(a => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(a)));
        }

        /// <summary>
        /// Uses static object.Equals, so two nulls, or two equal strings, count as unchanged:
        /// nothing is stored or raised and false is returned. For example, setting Unit from
        /// "units" to "cm" stores the value, raises Unit and then FormatString, and returns true.
        /// </summary>
        protected bool SetProperty<T>(
            ref T field, T value
            , [CallerMemberName] string propertyName = null
            , params string[] alsoNotify)
        {
            if (Equals(field, value))
                return false;

            field = value;
            // Guards against a caller passing null explicitly for alsoNotify.
            OnPropertyChanged(propertyName, alsoNotify ?? Array.Empty<string>());

            return true;
        }



        private string _unit = "units";
        /// <summary>
        /// Gets or sets the unit of numbers.
        /// </summary>
        public string Unit
        {
            get => _unit;
            set => SetProperty(ref _unit, value, alsoNotify: nameof(FormatString));
        }


        private string _numberFormat = "0.##";
        /// <summary>
        /// Gets or sets the format of numbers.
        /// </summary>
        public string NumberFormat
        {
            get => _numberFormat;
            set => SetProperty(ref _numberFormat, value, alsoNotify: nameof(FormatString));
        }


        private string _resultLabel = "results";
        /// <summary>
        /// Gets or sets the Result hint.
        /// </summary>
        public string ResultLabel
        {
            get => _resultLabel;
            set => SetProperty(ref _resultLabel, value, alsoNotify: nameof(FormatString));
        }


        private string _resultColor = "green";
        /// <summary>
        /// Gets or sets the Result hint color.
        /// </summary>
        public string ResultColor
        {
            get => _resultColor;
            set => SetProperty(ref _resultColor, value, alsoNotify: nameof(FormatString));
        }


        /// <summary>
        /// Read-only text that subclasses build from the current values and display properties;
        /// this class never computes it.
        /// </summary>
        public abstract string FormatString { get; }
    }

}
