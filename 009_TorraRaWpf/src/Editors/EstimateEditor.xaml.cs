/*
 * Shows a report's estimate with its item list and keeps the subtotal, tax and grand total text in
 * step with it. Totals are recomputed when the item list raises Rebuilt or when the estimate's
 * TaxRate changes. The tax-rate handler is attached only while the control is loaded.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using TorraRa.Model;
using TorraRa.Printing.ViewModel;
using TorraRa.Wpf.Controls;

namespace TorraRa.Wpf.Editors;

public partial class EstimateEditor : UserControl
{
    public EstimateEditor(Report report, Action<ContextItem>? jumpToItem = null)
    {
        Report = report;
        InitializeComponent();
        DataContext = report.Estimate;
        EstimateItemsListBox.Report = report;
        EstimateItemsListBox.JumpToItem = jumpToItem;
        // Attaching on Loaded and detaching on Unloaded means the estimate holds no handler to
        // this control once it leaves the visual tree.
        Loaded += (_, _) => report.Estimate.PropertyChanged += Estimate_PropertyChanged;
        Unloaded += (_, _) => report.Estimate.PropertyChanged -= Estimate_PropertyChanged;
    }

    public Report Report { get; }

    private void Estimate_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(Estimate.TaxRate))
        {
            UpdateTotals();
        }
    }

    private void UpdateTotals()
    {
        // Clearing all three first means the early return below leaves them blank, not showing
        // stale figures.
        SubtotalTextBlock.Text = "";
        TaxTextBlock.Text = "";
        TotalTextBlock.Text = "";

        EstimateViewModel? estimateViewModel = EstimateItemsListBox.EstimateViewModel;
        if (estimateViewModel is null)
        {
            return;
        }

        // All three lines appear only with a rate and taxable items. With no rate, the grand total
        // is just the subtotal, plus a hint if any item is taxable. With no taxable items, the tax
        // line stays blank. The rate shows at most three decimals, so 7.12345 displays as 7.123%.
        if (Report.Estimate.TaxRate is decimal taxRate && estimateViewModel.HasTaxableItems)
        {
            decimal taxAmount = estimateViewModel.GetTax(taxRate);
            decimal grandTotal = estimateViewModel.GetGrandTotal(taxRate);

            SubtotalTextBlock.Text = $"Subtotal: {estimateViewModel.Subtotal:C2}";
            TaxTextBlock.Text = $"Tax ({taxRate:0.###}% of {estimateViewModel.TaxableSubtotal:C2}): {taxAmount:C2}";
            TotalTextBlock.Text = $"Grand Total: {grandTotal:C2}";
        }
        else
        {
            TotalTextBlock.Text = $"Grand Total: {estimateViewModel.Subtotal:C2}";
            if (estimateViewModel.HasTaxableItems)
            {
                TaxTextBlock.Text = "Tax: set a tax rate to calculate";
            }
        }
    }

    /// <summary>
    /// The list's view model is replaced on rebuild, so totals are read again from the new one.
    /// </summary>
    private void EstimateItemsListBox_Rebuilt(object? sender, EventArgs e) => UpdateTotals();
}
