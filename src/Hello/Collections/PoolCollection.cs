/*
 * Hands out objects from a Free list, last returned first, or builds one with CreateFunction when
 * Free is empty, and tracks handed-out objects in InUse. SetupFunction runs on every handout, new
 * or reused; CleanupFunction runs after each return.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hello.Collections
{
	public class PoolCollection<T>
	{
		public T Prefab;
		public Action<T> CleanupFunction;
		public Action<T, PoolCollection<T>> SetupFunction;
		public Func<T, T> CreateFunction;

		public List<T> InUse = new List<T>();
		public List<T> Free = new List<T>();

		public T GetOrCreate()
		{
			var obj = GetFreeInstance();

			if (obj == null)
			{
				if (CreateFunction == null)
				{
					UnityEngine.Debug.LogError("No CreateFunction, is the pool setup for this type and id? " + typeof(T));
				}
				else
				{
					obj = CreateFunction.Invoke(Prefab);
					InUse.Add(obj);
				}
			}

			if (obj != null)
			{
				if (SetupFunction != null)
					SetupFunction.Invoke(obj, this);
			}

			return obj;
		}

		private T GetFreeInstance()
		{
			if (Free.Count > 0)
			{
				var obj = Free[Free.Count - 1];
				Free.RemoveAt(Free.Count - 1);
				
				InUse.Add(obj);
				
				return obj;
			}

			return default(T);
		}

		public void Return(T pObject)
		{
			// There is no membership check, so returning the same object twice lists it twice in
			// Free.
			Free.Add(pObject);
			InUse.Remove(pObject);
			
			if (CleanupFunction != null)
				CleanupFunction(pObject);
		}
	}
}
