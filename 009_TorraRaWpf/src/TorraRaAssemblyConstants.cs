using System.Windows.Markup;

internal static class AssemblyConstants
{
   #region Constants

   public const string Version                 = "1.2.1";
   public const string Year                    = "2026";
   public const string Author                  = "Alex Sample";
   /// <summary>
   /// Interpolation is allowed in a const here only because every part it uses is itself a const
   /// string.
   /// </summary>
   public const string Copyright               = $"Copyright (c) 2005-{Year}, {Author}, All Rights Reserved.";
   public const string Trademark               = "";
   public const string NeutralResourcesLanguage= "en-US";
   public const string Company                 = "TorraRa";
   public const string ProductFamily           = Company;
   /// <summary>
   /// Follows Company, giving "TorraRa Reports".
   /// </summary>
   public const string ProductName             = $"{ProductFamily} Reports";
   public const string AssemblyTitle           = "TorraRa.WPF";
   public const string AssemblyDescription     = "TorraRa WPF Library";

   #endregion Constants
}

internal static class XamlConstants
{
   #region Constants

   /// <summary>
   /// A XAML namespace URI acts only as an identifier compared as text, so any change must be
   /// matched wherever markup refers to it.
   /// </summary>
   internal const string Xmlns = "http://schemas.TorraRa.example/winfx/xaml";

   #endregion Constants
}
