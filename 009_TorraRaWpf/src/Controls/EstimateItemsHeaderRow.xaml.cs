/*
 * Header row for an estimate's item list. Four boolean dependency properties control which column
 * headers, spacer and separator lines are shown. Every property's change callback and the
 * constructor call UpdateColumns. UpdateColumns recomputes all visibilities from the four current
 * values together, so the order in which the properties are set has no effect on the result.
 */
using System.Windows;
using System.Windows.Controls;
using BriroZo.Wpf.Controls;

namespace TorraRa.Wpf.Controls;

/// <summary>
/// Interaction logic for EstimateItemsHeaderRow.xaml
/// </summary>
public partial class EstimateItemsHeaderRow : UserControl
{
    /// <summary>
    /// The number column is off by default, while the check, amount and line properties default to
    /// true. Each callback fires only when its value actually changes.
    /// </summary>
    public static readonly DependencyProperty ShowNumberColumnProperty =
        DependencyProperty.Register(nameof(ShowNumberColumn), typeof(bool), typeof(EstimateItemsHeaderRow),
            new FrameworkPropertyMetadata(false,
                (d, e) => ((EstimateItemsHeaderRow)d).UpdateColumns()));

    public static readonly DependencyProperty ShowCheckColumnProperty =
        DependencyProperty.Register(nameof(ShowCheckColumn), typeof(bool), typeof(EstimateItemsHeaderRow),
            new FrameworkPropertyMetadata(true,
                (d, e) => ((EstimateItemsHeaderRow)d).UpdateColumns()));

    public static readonly DependencyProperty ShowAmountColumnProperty =
        DependencyProperty.Register(nameof(ShowAmountColumn), typeof(bool), typeof(EstimateItemsHeaderRow),
            new FrameworkPropertyMetadata(true,
                (d, e) => ((EstimateItemsHeaderRow)d).UpdateColumns()));

    public static readonly DependencyProperty ShowColumnLinesProperty =
        DependencyProperty.Register(nameof(ShowColumnLines), typeof(bool), typeof(EstimateItemsHeaderRow),
            new FrameworkPropertyMetadata(true,
                (d, e) => ((EstimateItemsHeaderRow)d).UpdateColumns()));

    public bool ShowNumberColumn
    {
        get => (bool)GetValue(ShowNumberColumnProperty);
        set => SetValue(ShowNumberColumnProperty, value);
    }

    public bool ShowCheckColumn
    {
        get => (bool)GetValue(ShowCheckColumnProperty);
        set => SetValue(ShowCheckColumnProperty, value);
    }

    public bool ShowAmountColumn
    {
        get => (bool)GetValue(ShowAmountColumnProperty);
        set => SetValue(ShowAmountColumnProperty, value);
    }

    public bool ShowColumnLines
    {
        get => (bool)GetValue(ShowColumnLinesProperty);
        set => SetValue(ShowColumnLinesProperty, value);
    }

    public EstimateItemsHeaderRow()
    {
        InitializeComponent();

        // Change callbacks never run for default values, so without this call the elements would
        // keep whatever visibility their markup gives them until some property changed.
        UpdateColumns();
    }

    private void UpdateColumns()
    {
        // The spacer uses Hidden rather than Visible. It keeps the check column's width so the
        // headers line up with the rows, but draws nothing. Collapsed removes that width entirely.
        CheckColumnSpacer.Visibility = ShowCheckColumn ? Visibility.Hidden : Visibility.Collapsed;
        NumberColumnHeader.Visibility = ShowNumberColumn ? Visibility.Visible : Visibility.Collapsed;
        AmountColumnHeader.Visibility = ShowAmountColumn ? Visibility.Visible : Visibility.Collapsed;

        Visibility lineVisibility = ShowColumnLines ? Visibility.Visible : Visibility.Collapsed;

        // The number line needs both flags. For example, ShowColumnLines true with
        // ShowNumberColumn false collapses it, so no line is drawn beside a missing column. The
        // other three lines follow ShowColumnLines alone.
        NumberColumnLine.Visibility = ShowColumnLines && ShowNumberColumn ? Visibility.Visible : Visibility.Collapsed;
        ItemColumnLine.Visibility = lineVisibility;
        QuantityColumnLine.Visibility = lineVisibility;
        UnitPriceColumnLine.Visibility = lineVisibility;
    }
}
