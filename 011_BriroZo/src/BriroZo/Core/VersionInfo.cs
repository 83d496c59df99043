/*
 * Holds a four-part version number built from integers or dotted text, fixing its text forms and
 * hash code at construction. Equality compares the four numbers, and the nested converter stores
 * the value in JSON as the full dotted string.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace BriroZo.Core;

[JsonConverter(typeof(JsonConverter))]
public class VersionInfo
{
	public VersionInfo(int major = 0, int minor = 0, int revision = 0, int build = 0)
	{
		Major = major;
		Minor = minor;
		Revision = revision;
		Build = build;

		UpdateProperties();
	}

	public VersionInfo(string versionText)
	{
		var ar = versionText.Split('.');
		Major = int.Parse(ar[0]);
		Minor = ar.Length >= 2 ? int.Parse(ar[1]) : 0;
		Revision = ar.Length >= 3 ? int.Parse(ar[2]) : 0;
		Build = ar.Length >= 4 ? int.Parse(ar[3]) : 0;

		UpdateProperties();
	}

	[MemberNotNull(
		nameof(MajorText),
		nameof(MajorMinorText),
		nameof(MajorMinorRevisionText),
		nameof(FullVersionText))]
	private void UpdateProperties()
	{
		MajorText = $"{Major}";
		MajorMinorText = $"{Major}.{Minor}";
		MajorMinorRevisionText = $"{Major}.{Minor}.{Revision}";
		FullVersionText = $"{Major}.{Minor}.{Revision}.{Build}";

		// Every property has a private setter and only the constructors call this, so the cached
		// hash stays valid; equal versions share FullVersionText and therefore the hash.
		_hashCode = FullVersionText.GetHashCode();
	}

	public int Major { get; private set; }
	public int Minor { get; private set; }
	public int Revision { get; private set; }
	public int Build { get; private set; }

	public string MajorText { get; private set; }
	public string MajorMinorText { get; private set; }
	public string MajorMinorRevisionText { get; private set; }
	public string FullVersionText { get; private set; }

	private int _hashCode;
	public override int GetHashCode()
		=> _hashCode;

	#region Object methods

	public override string ToString()
		=> FullVersionText;

	public override bool Equals(object? objectToTest)
		=> Equals(objectToTest as VersionInfo);

	public bool Equals(VersionInfo? versionInfoToTest)
		=> this == versionInfoToTest;

	public static bool operator ==(VersionInfo? a, VersionInfo? b)
	{
		// Casting to object compares references without recursing into this operator, and covers
		// two nulls.
		if ((object?) a == (object?) b)
			return true;
		if ((object?) a is null || (object?) b is null)
			return false;

		return a.Major == b.Major &&
		       a.Minor == b.Minor &&
		       a.Revision == b.Revision &&
		       a.Build == b.Build;
	}

	public static bool operator !=(VersionInfo? a, VersionInfo? b)
		=> !(a == b);

	#endregion

	#region JsonConverter

	public class JsonConverter : JsonConverter<VersionInfo>
	{
		public override void WriteJson(JsonWriter writer, VersionInfo value, JsonSerializer serializer)
			=> writer.WriteValue(value?.ToString());

		/// <summary>
		/// A token whose Value is not a string, such as a JSON null or number, yields null.
		/// </summary>
		public override VersionInfo? ReadJson(JsonReader reader, Type objectType, VersionInfo? existingValue, bool hasExistingValue,
			JsonSerializer serializer)
			=> reader.Value is string versionString ? new VersionInfo(versionString) : null;
	}

	#endregion
}
