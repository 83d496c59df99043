/*
 * Holds one postal address as five string properties, each backed by a private field and written
 * through the inherited SetProperty helper.
 */
using BriroZo.Core;

namespace TorraRa.Model
{

    public class Address : ObservableObject
    {
        private string _addressType;
        public string AddressType
        {
            get => _addressType;
            // Each setter hands SetProperty the value and the field by reference, so that helper
            // does the assignment; writing the field directly would bypass it.
            set => SetProperty(value, ref _addressType);
        }

        private string _street;
        public string Street
        {
            get => _street;
            set => SetProperty(value, ref _street);
        }

        private string _city;
        public string City
        {
            get => _city;
            set => SetProperty(value, ref _city);
        }

        private string _state;
        public string State
        {
            get => _state;
            set => SetProperty(value, ref _state);
        }

        private string _zip;
        public string Zip
        {
            get => _zip;
            set => SetProperty(value, ref _zip);
        }

    }

}
