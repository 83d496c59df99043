/*
 * Estimate record whose [ObservableProperty] fields become public properties, generated by the
 * CommunityToolkit source generator, that raise change notification; Items is one collection
 * created with the object and never replaced.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using BriroZo.Core;
using BriroZo.Core.Json;
using Newtonsoft.Json;

namespace TorraRa.Model;

public partial class Estimate : ObservableAutoValidator
{
    //-------------------------------------------------------------------------
    // Properties
    //-------------------------------------------------------------------------

    [ObservableProperty]
    private string title;

    [ObservableProperty]
    private bool isProposal;

    [ObservableProperty]
    private string proposalId;

    [ObservableProperty]
    private string overview;

    [ObservableProperty]
    private decimal? taxRate;

    public EstimateItem.Collection Items { get; } = new EstimateItem.Collection();
}
