/*
 * Keeps pool collections keyed first by element type and then by string key, creating any missing
 * collection on lookup. AddPrefab configures a collection and prewarms it; GetOrCreate and Return
 * forward to the collection for that type and key.
 */
using System;
using System.Collections.Generic;

namespace Hello.Collections
{
	public class Pool
	{
		private Dictionary<Type, Dictionary<string, object>> _collection = new Dictionary<Type, Dictionary<string, object>>();

		public void AddPrefab<T>(T pPrefab, string pKey, Action<T, PoolCollection<T>> pSetupFunction, Action<T> pCleanupFunction, Func<T, T> pCreateFunction, int pPreInstantiateCount)
		{
			var poolCollection = GetPoolCollection<T>(pKey);
			
			poolCollection.Prefab = pPrefab;
			poolCollection.CleanupFunction = pCleanupFunction;
			poolCollection.SetupFunction = pSetupFunction;
			poolCollection.CreateFunction = pCreateFunction;

			// All instances are taken before any is returned, since returning one at once would
			// let the next take reuse it. For a count of 3, this creates 3, runs setup and cleanup
			// on each, and leaves 3 in Free.
			var objs = new T[pPreInstantiateCount];

			for (var i = 0; i < pPreInstantiateCount; i++)
			{
				objs[i] = GetOrCreate<T>(pKey);
			}

			for (var i = 0; i < pPreInstantiateCount; i++)
			{
				Return(objs[i], pKey);
			}
		}

		public void Return<T>(T pEntity, string pKey)
		{
			if (pEntity == null)
				return;

			var poolCollection = GetPoolCollection<T>(pKey);

			poolCollection.Return(pEntity);
		}

		public T GetOrCreate<T>(string pKey)
		{
			return GetPoolCollection<T>(pKey).GetOrCreate();
		}

		public PoolCollection<T> GetPoolCollection<T>(string pKey)
		{
			if (_collection == null)
			{
				_collection = new Dictionary<Type, Dictionary<string, object>>();
			}

			Dictionary<string, object> d = null;

			if (!_collection.TryGetValue(typeof(T), out d))
			{
				d = new Dictionary<string, object>();
				_collection.Add(typeof(T), d);
			}

			if (!d.ContainsKey(pKey))
			{
				// So GetOrCreate on an unconfigured key gets an empty collection without a
				// CreateFunction.
				d[pKey] = new PoolCollection<T>();
			}

			return (PoolCollection<T>)d[pKey];
		}

		public bool HasPoolCollection<T>(string pKey)
		{
			// Unlike GetPoolCollection, this only looks and never creates.
			Dictionary<string, object> d = null;

			if (!_collection.TryGetValue(typeof(T), out d))
			{
				return false;
			}

			if (!d.ContainsKey(pKey))
			{
				return false;
			}

			return true;
		}

		public void RemovePoolCollection<T>(string pKey)
		{
			Dictionary<string, object> d = null;

			if(_collection.TryGetValue(typeof(T), out d))
			{
				d.Remove(pKey);
			}
		}
	}
}
