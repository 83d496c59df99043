/*
 * Lazily builds and keeps one instance of T per enum value. The indexer looks the key up, calls
 * the factory given to the constructor on a miss, and stores the result so later reads of that key
 * return the same object. The other members only read or remove entries in the same backing
 * dictionary and never create anything.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BriroZo.Core.Collections
{
	public class AutoCreatingObjectCache<T> : IReadOnlyDictionary<Enum, T> where T : class
	{
		private readonly Dictionary<Enum, T> _cacheBackingDictionary = new();

		public AutoCreatingObjectCache(CreateInstanceForCacheDelegate createInstanceForCache)
		{
			CreateInstanceForCache = createInstanceForCache ?? throw new ArgumentNullException(nameof(createInstanceForCache));
		}

		public int Count => _cacheBackingDictionary.Count;

		public T this[Enum key]
		{
			get
			{
				if (key is null)
				{
					throw new ArgumentNullException(nameof(key));
				}

				// A null value here counts as a miss, so the factory runs and its result is added.
				var instanceForCache = _cacheBackingDictionary.GetValue(key);

				if (instanceForCache is null)
				{
					instanceForCache = CreateInstanceForCache(key);

					// A null from the factory throws and leaves nothing cached, so the next read
					// of that key calls the factory again.
					if (instanceForCache is null)
					{
						throw new InvalidOperationException($"Failed to create instance of type {typeof(T).FullName} for key {key}.");
					}

					_cacheBackingDictionary.Add(key, instanceForCache);
				}

				return instanceForCache;
			}
		}

		public IEnumerable<Enum> Keys => _cacheBackingDictionary.Keys;

		public IEnumerable<T> Values => _cacheBackingDictionary.Values;

		public void Clear() => _cacheBackingDictionary.Clear();

		public bool ContainsKey(Enum key) => _cacheBackingDictionary.ContainsKey(key);

		public IEnumerator<KeyValuePair<Enum, T>> GetEnumerator() => _cacheBackingDictionary.GetEnumerator();

		public bool Remove(Enum cacheKey) => _cacheBackingDictionary.Remove(cacheKey);

		public bool TryGetValue(Enum key, [MaybeNullWhen(false)] out T value) => _cacheBackingDictionary.TryGetValue(key, out value);

		private CreateInstanceForCacheDelegate CreateInstanceForCache { get; set; }

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _cacheBackingDictionary.GetEnumerator();

		public delegate T CreateInstanceForCacheDelegate(Enum key);
	}
}
