/*
 * Observable pair of an email type and an address; each assignment goes through SetProperty, which
 * raises change notification.
 */
using BriroZo.Core;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace TorraRa.Model;

public class EmailInfo : ObservableObject
{
    #region Member Fields

    private string _emailType;
    private string _emailAddress;


    #endregion Member Fields


    public string EmailType
    {
        get { return _emailType; }
        set { SetProperty(value, ref this._emailType); }
    }

    public string EmailAddress
    {
        get { return _emailAddress; }
        set { SetProperty(value, ref this._emailAddress); }
    }
}
