/*
 * Assembly-level attribute holding a company name and a product name as given, without validation,
 * applied at most once per assembly.
 */
using System;

namespace BriroZo.Core.Attributes;

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = true)]
public class DataSubDirectoryAttribute : Attribute
{
    public DataSubDirectoryAttribute(string companyName, string productName)
    {
        CompanyName = companyName;
        ProductName = productName;
    }

    public string CompanyName { get; }
    public string ProductName { get; }
}
