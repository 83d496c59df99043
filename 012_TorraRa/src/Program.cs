/*
 * Runs a console menu that turns library and report data into encrypted files and back. Main first
 * requires a command-line argument matching one of two names, then repeats the menu until
 * ChooseAction returns false. Both Encrypt actions write the same layout: a length-prefixed JSON
 * header string holding the name, then the AES-encrypted original JSON with no length of its own.
 * Each then reads the file back and decrypts it to confirm the round trip. DecryptContext writes a
 * selected context out as plain indented JSON, while the Recrypt and XCrypt actions go through
 * ContextManager with a chosen passphrase.
 */
using BriroZo.Core;
using BriroZo.Core.Encryption;

using BriroZo.Wpf;

using Newtonsoft.Json;

using TorraRa.CLI;
using TorraRa.Core;
using TorraRa.Model;

/// <summary>
/// Serialized as the first string of each encrypted file, and read back from that string alone
/// before the payload is decrypted; both encrypt actions write LastOpened as null.
/// </summary>
public record ContextFileHeaderInfo(
    string Name,
    DateTime? LastOpened
);

class Program
{
    static void Main(string[] args)
    {
        ModuleInitializer.Initialize();

        // Select is deferred, so each Any call below re-creates the CommandLineArgument objects;
        // what counts as a match is decided by CommandLineArgument.Matches.
        var commandLineArgs = args.Select(arg => new CommandLineArgument(arg));

        // Either name is enough; with no matching argument the program waits on a message and
        // exits without showing the menu.
        if (!(commandLineArgs.Any(arg => arg.Matches("TomAndJerry"))
            || commandLineArgs.Any(arg => arg.Matches("Fire"))
        ))
        {
            ConsoleUtils.Wait("Not authorized");
            return;
        }

        while (true)
        {
            Console.Clear();

            // Each entry pairs a menu label with the method it runs, and the surrounding loop ends
            // once ChooseAction returns false.
            var ok = ConsoleUtils.ChooseAction(
                ("Encrypt Library", EncryptLibary),
                ("Encrypt Report", EncryptReport),
                ("Decrypt Context", DecryptContext),
                ("Recrypt Context", ReadWriteEncrypted),
                ("XCrypt Library", TransformLibrary),
                ("Upgrade Library", LibraryUtil.UpgradeLibrary)
            );

            if (!ok) break;
        }
    }

    internal static void EncryptLibary()
    {
        // Repeats until the file chooser returns null, so several libraries can be encrypted in
        // one visit.
        while(true)
        {
            var jsonFile = LibraryUtil.ChooseLibraryJsonFile();

            if (jsonFile == null) return;

            // The encrypted output goes in the same library folder, named from the JSON file by
            // GetNameWithoutExtension.
            var libraryFile = LibraryUtil.GetLibraryFileFromLibraryJsonFile(jsonFile);

            var libraryJson = jsonFile.ReadContentsAsString() ?? throw new Exception("Couldn't read JSON");

            // The deserialized library only supplies the header name; the payload below is the
            // original JSON text, so its formatting is kept.
            var library = LibraryUtil.LoadLibraryFromJson(libraryJson);

            var header = new ContextFileHeaderInfo(library.Name, null);

            var headerJson = JsonConvert.SerializeObject(header);

            var libraryData = AESSymmetric.EncryptString(libraryJson, Licensing.Passphrase);

            // FileMode.Create replaces any existing file. BinaryWriter writes the string with a
            // length prefix and the byte array bare, so a reader must take the header with
            // ReadString and then treat every remaining byte as payload.
            using (var fileStream = new FileStream(libraryFile.FullName, FileMode.Create))
            using (var writer = new BinaryWriter(fileStream))
            {
                writer.Write(headerJson); // <-- JSON header
                writer.Write(libraryData); // raw bytes
            }

            // Reopens the file and reverses each step to check it; a failure in reading,
            // decrypting or deserializing throws out of this method instead of reaching the
            // success message.
            using (var fileStream = new FileStream(libraryFile.FullName, FileMode.Open))
            using (var reader = new BinaryReader(fileStream))
            {
                var readHeaderJson = reader.ReadString();
                Console.WriteLine("JSON Read back out: " + readHeaderJson);

                var readHeader = JsonConvert.DeserializeObject<ContextFileHeaderInfo>(readHeaderJson);
                Console.WriteLine("Header name: " + readHeader.Name);

                Console.WriteLine($"Stream Position: {fileStream.Position}");
                var readLibraryData = reader.ReadBytesToEnd();
                var readDecryptedLibraryJson = AESSymmetric.DecryptString(readLibraryData, Licensing.Passphrase);
                var readLibrary = JsonConvert.DeserializeObject<Library>(readDecryptedLibraryJson);
                ConsoleUtils.Wait($"Successfully encrypted library '{readLibrary.Name}' with {readLibrary.Categories.Count} root categories.");
                ConsoleUtils.Wait(null);
            }
        }
    }

    internal static void EncryptReport()
    {
        // The file list is taken once, before the loop, so JSON files created while choosing are
        // not offered until the action is run again.
        var directory = Context<Report>.FileTypeDetails.DefaultFolder;
        var reportJsonFiles = directory.GetFiles("*.smrpt.json");

        while (true)
        {
            if (!ConsoleUtils.TryChooseItem("Choose report JSON file:", reportJsonFiles, fi => fi.Name, out var jsonFile)) return;

            Console.Clear();

            var fileNameWithoutExtension = jsonFile.GetNameWithoutExtension();

            // As with libraries, the output sits beside the JSON file under the name
            // GetNameWithoutExtension gives.
            var encryptedFile = directory.GetFile(fileNameWithoutExtension);

            var fileContents = jsonFile.ReadContentsAsString() ?? throw new Exception("Couldn't read JSON");

            var report = JsonConvert.DeserializeObject<Report>(fileContents)
                ?? throw new Exception("Couldn't load report from JSON");

            var fileHeader = new ContextFileHeaderInfo(report.Name, null);

            var fileHeaderJson = JsonConvert.SerializeObject(fileHeader);

            var encryptedFileContents = AESSymmetric.EncryptString(fileContents, Licensing.Passphrase);

            using (var fileStream = new FileStream(encryptedFile.FullName, FileMode.Create))
            using (var writer = new BinaryWriter(fileStream))
            {
                writer.Write(fileHeaderJson); // <-- JSON header
                writer.Write(encryptedFileContents); // raw bytes
            }

            // Same round-trip check as for libraries; the header read here is deserialized but not
            // otherwise used.
            using (var fileStream = new FileStream(encryptedFile.FullName, FileMode.Open))
            using (var reader = new BinaryReader(fileStream))
            {
                var readHeaderJson = reader.ReadString();

                var readInHeader = JsonConvert.DeserializeObject<ContextFileHeaderInfo>(readHeaderJson);

                var readInEncryptedFileContents = reader.ReadBytesToEnd();
                var readInDecryptedReportJson = AESSymmetric.DecryptString(readInEncryptedFileContents, Licensing.Passphrase);
                var readNewReport = JsonConvert.DeserializeObject<Report>(readInDecryptedReportJson);

                ConsoleUtils.Wait($"Successfully encrypted report '{readNewReport.Name}' with {readNewReport.Categories.Count} root categories.");
            }
        }
    }

    /// <summary>
    /// Writes the chosen library or report, as held in memory, as indented JSON beside its context
    /// file, e.g. a context file Foo gets Foo.json; loops until selection returns null.
    /// </summary>
    internal static void DecryptContext()
    {
        while (true)
        {
            var context = Utils.SelectContext();

            if (context == null) return;

            var contextFile = context.Proxy.ContextFile;

            var changedContextFilePath = contextFile.FullName + ".json";

            var unsecuredContextFile = new FileInfo(changedContextFilePath);

            var json = JsonConvert.SerializeObject(context, formatting: Formatting.Indented);

            unsecuredContextFile.Write(json);

            ConsoleUtils.Wait("Written to " + changedContextFilePath);
        }
    }

    /// <summary>
    /// Saves the chosen library under a typed passphrase and loads it back with the same one. The
    /// passphrase is appended to the file name, e.g. abc turns Foo into Foo.abc. A blank entry
    /// returns before any library is chosen, and the action runs once with no loop.
    /// </summary>
    internal static void ReadWriteEncrypted()
    {
        Console.Write("Enter encryption passphrase: ");

        var passphrase = Console.ReadLine().TrimToNull();

        if (passphrase == null) return;

        var library = Utils.SelectLibrary();

        if (library == null) return;

        var contextFile = library.Proxy.ContextFile;

        var filePath = $"{contextFile.FullName}.{passphrase}";

        ContextManager<Library, LibraryManager>.Save(library, filePath, passphrase);

        ConsoleUtils.Wait("Written to " + filePath);

        var newLibrary = ContextManager<Library, LibraryManager>.Load(filePath, passphrase);

        ConsoleUtils.Wait($"Read back as " + newLibrary.Name);
    }

    /// <summary>
    /// Re-encrypts library files from one passphrase to another, with a blank answer for either
    /// falling back to Licensing.Passphrase. The source file is left alone and the result goes to
    /// the same path plus .converted.
    /// </summary>
    internal static void TransformLibrary()
    {
        Console.Write("Enter source encryption passphrase (Blank for current): ");
        var sourcePassphrase = Console.ReadLine().TrimToNull() ?? Licensing.Passphrase;
        Console.Write("Enter target encryption passphrase (Blank for current): ");
        var targetPassphrase = Console.ReadLine().TrimToNull() ?? Licensing.Passphrase;

        while (true)
        {
            Console.Write("Enter library file path: ");
            var filePath = Console.ReadLine().TrimToNull();

            if (filePath == null)
                break;

            // Strips one quote at each end, so a pasted "Foo bar" becomes Foo bar; quotes inside
            // the path stay.
            if (filePath.StartsWith("\""))
                filePath = filePath[1..];

            if (filePath.EndsWith("\""))
                filePath = filePath[..^1];

            Console.WriteLine("Xcrypting '" + filePath + "...'");

            // Errors are caught per file, so a wrong passphrase or bad path prints the message and
            // the loop asks for the next path.
            try
            {
                var library = ContextManager<Library, LibraryManager>.Load(filePath, sourcePassphrase);

                ContextManager<Library, LibraryManager>.Save(library, filePath + ".converted", targetPassphrase);

                Console.Write("Converted successfully");
            }
            catch (Exception ex)
            {
                Console.Write("There was a problem: " + ex.Message);
            }
        }
    }
}
