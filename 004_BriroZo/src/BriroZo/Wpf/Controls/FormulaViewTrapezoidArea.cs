/*
 * Trapezoid area view: three nullable dependency properties hold the two summed lengths and the
 * width. Each value is coerced to a positive double or to null. Any change to them raises Result
 * and FormatString through the base notification. Result multiplies the average of A and B by C
 * once all three are known. FormatString builds a fraction expression with LaTeXBuilder in which
 * each operand shows either its formatted number with Unit, or its label when the value is
 * missing.
 */
using BriroZo.Core;
using System.Windows;


namespace BriroZo.Wpf.Controls
{
    public class FormulaViewTrapezoidArea
        : FormulaView
    {



        public FormulaViewTrapezoidArea()
        {
            // Goes through SetProperty, so it overrides the base default "results" and raises
            // ResultLabel and FormatString during construction.
            ResultLabel = "Area";
        }

        #region SideA
        public double? SideA
        {
            get { return (double?)GetValue(SideAProperty); }
            set { SetValue(SideAProperty, value); }
        }

        public static readonly DependencyProperty SideAProperty =
            DependencyProperty.Register("SideA"
                , typeof(double?)
                , typeof(FormulaViewTrapezoidArea)
                , new FrameworkPropertyMetadata(null, Side_Changed, Coerce_Side));

        #endregion


        #region SideB
        public double? SideB
        {
            get { return (double?)GetValue(SideBProperty); }
            set { SetValue(SideBProperty, value); }
        }

        public static readonly DependencyProperty SideBProperty =
            DependencyProperty.Register("SideB"
                , typeof(double?)
                , typeof(FormulaViewTrapezoidArea)
                , new FrameworkPropertyMetadata(null, Side_Changed, Coerce_Side));
        #endregion


        #region SideC
        public double? SideC
        {
            get { return (double?)GetValue(SideCProperty); }
            set { SetValue(SideCProperty, value); }
        }

        public static readonly DependencyProperty SideCProperty =
            DependencyProperty.Register("SideC"
                , typeof(double?)
                , typeof(FormulaViewTrapezoidArea)
                , new FrameworkPropertyMetadata(null
                    , Side_Changed, Coerce_Side));
        #endregion


        /// <summary>
        /// Shared by all three sides: anything that is not a double greater than zero becomes null.
        /// That includes 0, negatives and NaN, because NaN &gt; 0 is false. For example, setting
        /// SideA to -3 stores null, so Result is null and SideALabel is shown instead.
        /// </summary>
        private static object Coerce_Side(DependencyObject sender, object value)
        {
            if (value is double val)
                if (val > 0)
                    return val;

            return null;
        }


        /// <summary>
        /// Dependency property changes do not raise INotifyPropertyChanged by themselves. This
        /// callback runs after the coerced value changes and forwards the change to Result and
        /// FormatString, both of which are computed from the sides.
        /// </summary>
        private static void Side_Changed(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            (sender as FormulaViewTrapezoidArea)?.OnPropertyChanged(nameof(Result), nameof(FormatString));
        }



        private string _sideALabel = "lengthA";
        /// <summary>
        /// Gets or sets the SideA hint.
        /// </summary>
        public string SideALabel
        {
            get => _sideALabel;
            set => SetProperty(ref _sideALabel, value, alsoNotify: nameof(FormatString));
        }


        private string _sideAColor = "blue";
        /// <summary>
        /// Gets or sets the SideA hint color.
        /// </summary>
        public string SideAColor
        {
            get => _sideAColor;
            set => SetProperty(ref _sideAColor, value, alsoNotify: nameof(FormatString));
        }


        private string _sideBLabel = "lengthB";
        /// <summary>
        /// Gets or sets the SideB hint.
        /// </summary>
        public string SideBLabel
        {
            get => _sideBLabel;
            set => SetProperty(ref _sideBLabel, value, alsoNotify: nameof(FormatString));
        }


        private string _sideBColor = "magenta";
        /// <summary>
        /// Gets or sets the SideB hint color.
        /// </summary>
        public string SideBColor
        {
            get => _sideBColor;
            set => SetProperty(ref _sideBColor, value, alsoNotify: nameof(FormatString));
        }


        private string _sideCLabel = "width";
        /// <summary>
        /// Gets or sets the SideC hint.
        /// </summary>
        public string SideCLabel
        {
            get => _sideCLabel;
            set => SetProperty(ref _sideCLabel, value, alsoNotify: nameof(FormatString));
        }


        private string _sideCColor = "red";
        /// <summary>
        /// Gets or sets the SideC hint color.
        /// </summary>
        public string SideCColor
        {
            get => _sideCColor;
            set => SetProperty(ref _sideCColor, value, alsoNotify: nameof(FormatString));
        }


        public override double? Result
        {
            get
            {
                // Example: a=3, b=5, c=2 gives (3+5)/2.0*2 = 8. This is plain double arithmetic,
                // so very large inputs yield infinity rather than throwing.
                if (SideA is double a 
                    && SideB is double b 
                    && SideC is double c)
                    return (a + b) / 2.0 * c;

                return null;
            }
        }

        public override string FormatString
        {
            get
            {
                // A known side is shown as its number formatted with NumberFormat followed by
                // Unit; a missing side falls back to its label text.
                var labelA = SideA is double a
                    ? new LaTeXBuilder("")
                            .AddNumber(a, NumberFormat)
                            .AddUnits(Unit)
                    : new LaTeXBuilder(SideALabel) as LaTeXBuilder;

                var labelB = SideB is double b
                    ? new LaTeXBuilder("")
                            .AddNumber(b, NumberFormat)
                            .AddUnits(Unit)
                    : new LaTeXBuilder(SideBLabel) as LaTeXBuilder;

                var labelC = SideC is double c
                    ? new LaTeXBuilder("")
                            .AddNumber(c, NumberFormat)
                            .AddUnits(Unit)
                    : new LaTeXBuilder(SideCLabel) as LaTeXBuilder;

                // Result re-reads all three sides, so it is null whenever any side is missing, and
                // then ResultLabel is shown instead of a number.
                var resultLabel = Result is double result
                    ? new LaTeXBuilder("")
                            .AddNumber(result, NumberFormat)
                            .AddUnits(Unit, 2)
                    : new LaTeXBuilder(ResultLabel) as LaTeXBuilder;

                // Colors are applied after the content is chosen, so a value and its fallback
                // label get the same color.
                labelA.WrapInColor(SideAColor);
                labelB.WrapInColor(SideBColor);
                labelC.WrapInColor(SideCColor);
                resultLabel.WrapInColor(ResultColor);

                // Produces (A + B) over 2, a dot, then C = result. With nothing set, that reads
                // lengthA and lengthB over 2, dot, width = Area.
                return new LaTeXBuilder("")
                        .StartNumerator()
                            .Add(labelA, "+", labelB)
                        .StartDenominator()
                            .Add(2)
                        .StopFraction()
                        .AddDot()
                        .Add(labelC, "=", resultLabel)
                    .ToString();
            }
        }
    }


}
