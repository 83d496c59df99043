/*
 * Helps pick library JSON files from the default library folder, maps each to the encrypted file
 * beside it, and deserializes it with Newtonsoft. UpgradeLibrary instead streams the JSON token by
 * token with System.Text.Json, copying every token except string values of NarrativeType
 * properties. Each of those values is wrapped into a small object, and the result goes to a new
 * .out file.
 */
using System.Text.Json;
using BriroZo.Core;
using Newtonsoft.Json;
using TorraRa.Model;

namespace TorraRa.CLI;

internal class LibraryUtil
{
    /// <summary>
    /// Initialized once with the type; every lookup and output file in this class is relative to
    /// this folder.
    /// </summary>
    static DirectoryInfo LibrariesFolder = Context<Library>.FileTypeDetails.DefaultFolder;

    internal static FileInfo? ChooseLibraryJsonFile()
    {
        // Only the folder's top level is searched, and only names ending in .smlib.json are
        // offered.
        var libraryJsonFiles = LibrariesFolder.GetFiles("*.smlib.json");

        if (ConsoleUtils.TryChooseItem("Choose library JSON file:", libraryJsonFiles, fi => fi.Name, out var libraryJsonFile))
            return libraryJsonFile;

        return null;
    }

    internal static FileInfo GetLibraryFileFromLibraryJsonFile(FileInfo libraryJsonFile)
    {
        var fileNameWithoutExtension = libraryJsonFile.GetNameWithoutExtension();

        return LibrariesFolder.GetFile(fileNameWithoutExtension);
    }

    internal static Library LoadLibraryFromJson(string libraryJson)
    {
        // Throws when Newtonsoft returns null, as it does for the JSON text null.
        return JsonConvert.DeserializeObject<Library>(libraryJson) ?? throw new Exception("Couldn't load library from JSON");
    }

    internal static void UpgradeLibrary()
    {
        var jsonFile = ChooseLibraryJsonFile();

        if (jsonFile == null) return;

        var libraryFile = GetLibraryFileFromLibraryJsonFile(jsonFile);

        var jsonString = jsonFile.ReadContentsAsString() ?? throw new Exception("Couldn't read JSON");
        Console.WriteLine($"Read JSON:\r\n\r\n{jsonString}");

        // The file is read again as bytes because Utf8JsonReader works over UTF-8 data rather than
        // a string; comments are skipped, so they do not reach the output.
        var jsonData = jsonFile.ReadContentsAsData();

        var jsonReader = new Utf8JsonReader(jsonData, new JsonReaderOptions {
            CommentHandling = JsonCommentHandling.Skip
        });

        var outFilePath = jsonFile.FullName + ".out";

        // File.Create replaces any earlier .out file at the JSON path plus .out.
        using (var outFileStream = File.Create(outFilePath))
        using (var jsonWriter = new Utf8JsonWriter(outFileStream, new JsonWriterOptions { Indented = true }))
        {
            // Set by a property name and cleared once a scalar value is written, so only the value
            // directly after NarrativeType is wrapped.
            var nextValueIsNarrativeType = false;

            while (jsonReader.Read())
            {
                switch (jsonReader.TokenType)
                {
                    case JsonTokenType.StartObject:
                        jsonWriter.WriteStartObject();
                        break;

                    case JsonTokenType.EndObject:
                        jsonWriter.WriteEndObject();
                        break;

                    case JsonTokenType.StartArray:
                        jsonWriter.WriteStartArray();
                        break;

                    case JsonTokenType.EndArray:
                        jsonWriter.WriteEndArray();
                        break;

                    case JsonTokenType.PropertyName:
                        var propertyName = jsonReader.GetString();
                        jsonWriter.WritePropertyName(propertyName);
                        // The ordinal match is case-sensitive, so narrativeType is copied
                        // unchanged.
                        nextValueIsNarrativeType = string.Equals(propertyName, "NarrativeType", StringComparison.Ordinal);
                        break;

                    case JsonTokenType.String:
                        // Example: "NarrativeType": "Brief" becomes "NarrativeType": { "raw":
                        // "Brief", "enabled": false }. A number or null under that name is copied
                        // as it is.
                        if (nextValueIsNarrativeType)
                        {
                            var narrativeTypeId = jsonReader.GetString();
                            jsonWriter.WriteStartObject();
                            jsonWriter.WriteString("raw", narrativeTypeId);
                            jsonWriter.WriteBoolean("enabled", false);
                            jsonWriter.WriteEndObject();
                            nextValueIsNarrativeType = false;
                        }
                        else
                        {
                            jsonWriter.WriteStringValue(jsonReader.GetString());
                        }
                        break;

                    case JsonTokenType.Number:
                        // Numbers pass through double, so their text can change, e.g. 1.0 is
                        // written as 1.
                        jsonWriter.WriteNumberValue(jsonReader.GetDouble());
                        nextValueIsNarrativeType = false;
                        break;

                    case JsonTokenType.True:
                        jsonWriter.WriteBooleanValue(true);
                        nextValueIsNarrativeType = false;
                        break;

                    case JsonTokenType.False:
                        jsonWriter.WriteBooleanValue(false);
                        nextValueIsNarrativeType = false;
                        break;

                    case JsonTokenType.Null:
                        jsonWriter.WriteNullValue();
                        nextValueIsNarrativeType = false;
                        break;

                    default:
                        // Any other token stops the upgrade with an exception; comment tokens
                        // never arrive here because the reader skips them.
                        throw new NotSupportedException($"Unsupported token: {jsonReader.TokenType}");
                }
            }
            jsonWriter.Flush();
        }
    }
}
