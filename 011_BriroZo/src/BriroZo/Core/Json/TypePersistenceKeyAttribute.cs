using System.Diagnostics;
using BriroZo.Core.Helpers;

namespace BriroZo.Core.Json
{
	/// <summary>
	/// Attribute used to indicate what key to use when persisting a class.
	/// </summary>
	/// <seealso cref="Attribute" />
	[AttributeUsage( AttributeTargets.Class, Inherited = false, AllowMultiple = false )]
	public class TypePersistenceKeyAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TypePersistenceKeyAttribute" /> class.
		/// </summary>
		/// <param name="typePersistenceKey">The type persistence key.</param>
		/// <exception cref="ArgumentException">
		/// Thrown when <paramref name="typePersistenceKey"/> is null or whitespace-only.
		/// </exception>
		[DebuggerHidden]
		public TypePersistenceKeyAttribute( string typePersistenceKey )
		{
			// Inherited = false means a subclass without its own attribute gets its type name as
			// the key, not its base class's key.
			this.TypePersistenceKey = typePersistenceKey.TrimToNull()
				?? throw new ArgumentException( "typePersistenceKey can't be null or whitespace-only" );
		}

		/// <summary>
		/// Gets the type key.
		/// </summary>
		/// <value>
		/// The type key.
		/// </value>
		public string TypePersistenceKey { get; }
	}
}
