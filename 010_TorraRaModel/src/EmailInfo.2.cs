/*
 * Holds an email type and address, each setter storing its value through SetProperty into its own
 * backing field.
 */
using Newtonsoft.Json;
using BriroZo.Core;

namespace TorraRa.Model;

public class EmailInfo : ObservableObject
{
	string _emailType;
	public string EmailType { get => _emailType; set => SetProperty(value, ref _emailType); }

	string _emailAddress;
	public string EmailAddress { get => _emailAddress; set => SetProperty(value, ref _emailAddress); }
}
