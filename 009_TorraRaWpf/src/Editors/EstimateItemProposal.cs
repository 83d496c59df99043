/*
 * Holds an estimate item's fields as editable text for binding, validates them through
 * IDataErrorInfo, and writes them back on save. LoadFrom formats the numbers in the current
 * culture and SaveTo parses them with the same culture. SaveTo expects validation to have passed,
 * since decimal.Parse throws on bad text.
 */
using System.ComponentModel;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using BriroZo.Core;
using TorraRa.Model;

namespace TorraRa.Wpf.Editors;

public partial class EstimateItemProposal : CommunityToolkit.Mvvm.ComponentModel.ObservableObject, IDataErrorInfo
{
    /// <summary>
    /// Zero and positive values pass; negatives are reported as errors.
    /// </summary>
    private const NumericOptions NonNegative = NumericOptions.AllowZero | NumericOptions.AllowPositive;

    public static EstimateItemProposal LoadFrom(EstimateItem item) =>
        new()
        {
            Description = item.Description,
            Quantity = item.Quantity.ToString(CultureInfo.CurrentCulture),
            Price = item.Price.ToString("F2", CultureInfo.CurrentCulture),
            IsTaxable = item.IsTaxable,
        };

    [ObservableProperty]
    public partial string Description { get; set; } = "";

    [ObservableProperty]
    public partial string Quantity { get; set; } = "";

    [ObservableProperty]
    public partial string Price { get; set; } = "";

    [ObservableProperty]
    public partial bool IsTaxable { get; set; }

    public void SaveTo(EstimateItem item)
    {
        decimal quantity = decimal.Parse(Quantity, CultureInfo.CurrentCulture);
        decimal price = decimal.Parse(Price, CultureInfo.CurrentCulture);

        // Trimming here pairs with validation, which rejects text that is only whitespace.
        item.Description = Description.Trim();
        item.Quantity = StripTrailingZeros(quantity);
        item.Price = StripTrailingZeros(price);
        item.IsTaxable = IsTaxable;
    }

    /// <summary>
    /// Decimal division keeps the smallest scale that holds the exact result, so 2.500 becomes 2.5
    /// and 3.00 becomes 3.
    /// </summary>
    private static decimal StripTrailingZeros(decimal value) =>
        value / 1.0000000000000000000000000000m;

    #region IDataErrorInfo
    /// <summary>
    /// An empty string means no error. IsTaxable and any other name always pass.
    /// </summary>
    string IDataErrorInfo.this[string columnName] =>
        columnName switch
        {
            nameof(Description) => ValidateDescription(),
            nameof(Quantity) => ValidateDecimal(Quantity, "Quantity"),
            nameof(Price) => ValidateDecimal(Price, "Unit Price"),
            _ => "",
        };

    /// <summary>
    /// Errors are reported per property only, never for the object as a whole.
    /// </summary>
    string IDataErrorInfo.Error => "";

    private string ValidateDescription() =>
        string.IsNullOrWhiteSpace(Description) ? "Item cannot be blank" : "";

    /// <summary>
    /// Returns the failure message from ParseUtil, or an empty string when the text parses as a
    /// non-negative decimal.
    /// </summary>
    private static string ValidateDecimal(string value, string fieldName) =>
        ParseUtil.ParseDecimal(value, fieldName, NonNegative) is Result<decimal, string>.Failure f ? f.Value : "";
    #endregion
}
