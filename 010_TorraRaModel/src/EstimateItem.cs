/*
 * Holds one line of an estimate: an editable description, quantity and price, plus taxable and
 * included flags, each raising change notifications through generated properties.
 */
using System.ComponentModel.DataAnnotations;

using CommunityToolkit.Mvvm.ComponentModel;

using BriroZo.Core;

using Newtonsoft.Json;

namespace TorraRa.Model;

public partial class EstimateItem : BriroZo.Core.ObservableObject
{
    public static readonly PluralizableString TypeName = new( "Estimate Item" );

    #region Properties

    [ObservableProperty]
    private string description = $"New {TypeName.SingularValue}";

    [ObservableProperty]
    [NotifyPropertyChangedFor( nameof( Amount ) )]
    private decimal quantity = 1M;

    [ObservableProperty]
    [NotifyPropertyChangedFor( nameof( Amount ) )]
    private decimal price;

    [ObservableProperty]
    private bool isTaxable = true;

    [ObservableProperty]
    private bool isIncluded = true;

    /// <summary>
    /// Computed on each read and left out of JSON; quantity and price also notify for it, so 2 at
    /// 12.50 shows 25.00.
    /// </summary>
    [JsonIgnore]
    public decimal Amount => Quantity * Price;

    #endregion

    public sealed class Collection : ObservableItemCollection<EstimateItem>;
}
