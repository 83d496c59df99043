/*
 * Holds one address as five string properties, each setter handing the new value, its backing
 * field by reference and its own name to the inherited SetProperty.
 */
using BriroZo.Core;

namespace TorraRa.Model;

public class Address : ObservableObject
{
    /// <summary>
    /// The null! initializers only silence nullable warnings, so each property reads null until its
    /// setter first runs.
    /// </summary>
    private string _addressType = null!;
    
    private string _street = null!;
    
    private string _city = null!;
    
    private string _state = null!;
    
    private string _zip = null!;

    public string AddressType
    {
        get => _addressType;
        set => SetProperty(value, ref _addressType, null, nameof(AddressType));
    }

    public string Street
    {
        get => _street;
        set => SetProperty(value, ref _street, null, nameof(Street));
    }

    public string City
    {
        get => _city;
        set => SetProperty(value, ref _city, null, nameof(City));
    }

    public string State
    {
        get => _state;
        set => SetProperty(value, ref _state, null, nameof(State));
    }

    public string Zip
    {
        get => _zip;
        set => SetProperty(value, ref _zip, null, nameof(Zip));
    }
}
