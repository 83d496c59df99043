/*
 * Exercises BriroZo.Core: AES text encryption, JSON settings files written and read back through
 * fresh instances, change notification together with PersistableFile.SaveAll, a Newtonsoft
 * converter for lists of mixed subtypes, hierarchical search, undo and redo, and the range and
 * number formatters. The nested classes at the end are the fixtures that these tests persist,
 * serialize or search. xUnit creates a new instance for each test, so each test gets its own
 * temporary folder, which Dispose deletes recursively.
 */
using System.ComponentModel;
using System.Security.Cryptography;
using BriroZo.Core.CustomRanges;
using BriroZo.Core.Encryption;
using BriroZo.Core.Formatters;
using BriroZo.Core.Interfaces;
using BriroZo.Core.Json;
using BriroZo.Core.Search;
using BriroZo.Core.Settings;
using BriroZo.Core.Undo;
using Newtonsoft.Json;
using Xunit;

namespace TorraRa.Tests;

/// <summary>
/// PersistableFile.SaveAll saves every settings file of the process, so these tests do not run
/// alongside the other test classes, which create settings files of their own.
/// </summary>
[CollectionDefinition(nameof(BriroZoCoreTests), DisableParallelization = true)]
public class BriroZoCoreTestsCollection { }

/// <summary>
/// One test per job of BriroZo.Core (011), plus the refusal of a wrong passphrase.
/// </summary>
[Collection(nameof(BriroZoCoreTests))]
public class BriroZoCoreTests : IDisposable
{
	/// <summary>
	/// The folder has a random suffix, so files written by one test cannot collide with those of
	/// another test or an earlier run.
	/// </summary>
	private readonly DirectoryInfo _folder = Directory.CreateTempSubdirectory("brirozo-core-tests-");

	public void Dispose() => _folder.Delete(true);

	[Fact]
	public void AesSymmetric_RoundTripsText()
	{
		var encrypted = AESSymmetric.EncryptString("Chimney inspected: flue cracked", "pass phrase");

		// Decrypting with the same passphrase must give back the exact original text.
		Assert.Equal("Chimney inspected: flue cracked", AESSymmetric.DecryptString(encrypted, "pass phrase"));
	}

	[Fact]
	public void AesSymmetric_RefusesWrongPassphrase()
	{
		var encrypted = AESSymmetric.EncryptString("secret", "right phrase");

		// The test expects a CryptographicException, not a wrong string, when the passphrase
		// differs.
		Assert.Throws<CryptographicException>(() => AESSymmetric.DecryptString(encrypted, "wrong phrase"));
	}

	[Fact]
	public void JsonPersistedFile_IsSavedAndReadBack()
	{
		var file = new FileInfo(Path.Combine(_folder.FullName, "settings.json"));

		var settings = new TestSettings(file) { Name = "Main office", Count = 3 };
		settings.Save();

		// A new FileInfo and a new instance are used, so the values can only come from the file on
		// disk; the test expects the constructor to read an existing file.
		var reloaded = new TestSettings(new FileInfo(file.FullName));
		Assert.Equal("Main office", reloaded.Name);
		Assert.Equal(3, reloaded.Count);
	}

	[Fact]
	public void ObservableJsonPersistedFile_NotifiesAndIsWrittenBySaveAll()
	{
		var file = new FileInfo(Path.Combine(_folder.FullName, "observable.json"));
		var settings = new ObservableTestSettings(file);
		var changed = new List<string?>();
		settings.PropertyChanged += (_, e) => changed.Add(e.PropertyName);

		// Without a synchronization context Globals.Post runs the notification at once.
		var context = SynchronizationContext.Current;
		// Clearing the context forces the notification to run on this thread before the assignment
		// returns; the previous context is restored in finally so that later code sees it
		// unchanged.
		SynchronizationContext.SetSynchronizationContext(null);
		try
		{
			settings.Email = "inspector@example.com";
		}
		finally
		{
			SynchronizationContext.SetSynchronizationContext(context);
		}

		// No Save is called on this instance; the test expects SaveAll to write it along with
		// every other settings file of the process.
		PersistableFile.SaveAll();

		// Exactly one notification is expected, carrying the property name.
		Assert.Equal([nameof(ObservableTestSettings.Email)], changed);
		Assert.Equal("inspector@example.com", new ObservableTestSettings(new FileInfo(file.FullName)).Email);
	}

	[Fact]
	public void HeterogeneousItemsConverter_RoundTripsMixedItems()
	{
		// Circle has a TypePersistenceKey of "circle" and Square has none; the test checks the key
		// text only for Circle and checks that both come back as their own subtype with their
		// values.
		var shapes = new ShapeList { new Circle { Radius = 2 }, new Square { Side = 5 } };

		var json = JsonConvert.SerializeObject(shapes);
		var read = JsonConvert.DeserializeObject<ShapeList>(json)!;

		Assert.Contains("\"shapeType\":\"circle\"", json);
		Assert.Equal(2, Assert.IsType<Circle>(read[0]).Radius);
		Assert.Equal(5, Assert.IsType<Square>(read[1]).Side);
	}

	[Fact]
	public void HierarchicalSearch_FindsTextInAHierarchy()
	{
		var bolt = new Node("Anchor bolt");
		var roots = new[]
		{
			new Node("Roof", new Node("Flashing"), new Node("Chimney", new Node("Crown", bolt))),
			new Node("Basement"),
		};
		// With IgnoreCase set, "BOLT" matches "Anchor bolt"; the predicate counts a node as a
		// match whenever Search finds anything in its name.
		var textSearcher = new TextSearcher("BOLT") { IgnoreCase = true };

		var results = new HierarchicalSearch<Node>(node => textSearcher.Search(node.Name) != TextSearcher.NoResults).Search(roots);

		Assert.Equal([bolt], results);
		// The tree has six nodes (Roof, Flashing, Chimney, Crown, Anchor bolt, Basement), so a
		// count of 6 means every node was visited, not only those on the path to the match.
		Assert.Equal(6, results.SearchedItemCount);
		// Basement holds no match and is left out, so Roof is the only root; it is marked Ancestor
		// because it matches only through a descendant.
		var roof = Assert.Single(results.HierarchicalResults);
		Assert.Equal("Roof", roof.Item.Name);
		Assert.Equal(HierarchicalSearch<Node>.HierarchicalResultItemMatchType.Ancestor, roof.MatchType);
		// Flashing is dropped as well, so each level on the way to the match has one child: Roof,
		// then Chimney, then Crown, then the bolt.
		Assert.Same(bolt, roof.Children[0].Children[0].Children[0].Item);
	}

	[Fact]
	public void UndoManager_UndoesAndRedoes()
	{
		var items = new List<string>();
		var undoManager = new UndoManager();

		undoManager.PerformUndoableAction("Add Item", () => items.Add("item"), () => items.Remove("item"));
		// The undo text is the action's name prefixed with "Undo", and after an undo the redo text
		// is the same name prefixed with "Redo".
		Assert.Equal("Undo Add Item", undoManager.UndoText);

		undoManager.Undo();
		Assert.Empty(items);
		Assert.Equal("Redo Add Item", undoManager.RedoText);

		undoManager.Redo();
		Assert.Equal(["item"], items);
		// After the redo there is nothing left to redo.
		Assert.False(undoManager.CanRedo);
	}

	[Fact]
	public void RangesAndFormatters_NumberItems()
	{
		// FromThru includes both ends: 1 through 3 gives three numbers.
		Assert.Equal([1, 2, 3], Definitions.FromThru(1, 3));
		Assert.Equal(["I", "IV", "IX", "XIV", "MCMXCIV"], new[] { 1, 4, 9, 14, 1994 }.Select(number => RomanNumeral.FromInt(number)));
		Assert.Equal(1994, RomanNumeral.ToInt("MCMXCIV"));
		// AlphaIndex counts from 1, so 26 is Z and 27 rolls over to AA.
		Assert.Equal(["A", "Z", "AA", "AB"], new[] { 1, 26, 27, 28 }.Select(number => AlphaIndex.FromInt(number)));
		// char compares by difference, not by -1/0/1.
		Assert.False('a'.IsInRange('c', 'z'));
	}

	public class TestSettings : JsonPersistedFile<TestSettings>
	{
		/// <summary>
		/// The parameterless constructor points at a fixed file in the system temp folder, not at
		/// the test's own folder; the tests always pass a file explicitly.
		/// </summary>
		public TestSettings() : this(new FileInfo(Path.Combine(Path.GetTempPath(), "brirozo-core-tests-shared.json"))) { }

		public TestSettings(FileInfo file) : base(file) { }

		public string? Name { get; set; }
		public int Count { get; set; }
	}

	public class ObservableTestSettings : ObservableJsonPersistedFile<ObservableTestSettings>
	{
		public ObservableTestSettings() : this(new FileInfo(Path.Combine(Path.GetTempPath(), "brirozo-core-tests-observable.json"))) { }

		public ObservableTestSettings(FileInfo file) : base(file) { }

		private string? _email;
		/// <summary>
		/// The test expects SetProperty to store the value and raise PropertyChanged with the name
		/// Email.
		/// </summary>
		public string? Email { get => _email; set => SetProperty(value, ref _email); }
	}

	public abstract class Shape { }

	[TypePersistenceKey("circle")]
	public class Circle : Shape
	{
		public double Radius { get; set; }
	}

	public class Square : Shape
	{
		public double Side { get; set; }
	}

	[JsonConverter(typeof(HeterogeneousItemsConverter<Shape>))]
	public class ShapeList : List<Shape> { }

	/// <summary>
	/// Children holds the params array given at construction, so a node built without children has
	/// an empty sequence.
	/// </summary>
	public class Node(string name, params Node[] children) : IParent<Node>
	{
		public string Name { get; } = name;
		public IEnumerable<Node> Children { get; } = children;
		public override string ToString() => Name;
	}
}
