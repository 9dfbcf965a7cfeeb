using System;
using System.Collections.Generic;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace ALSAZO.Base.Generic
{
	/// <summary>
	/// List of objects that is loaded, saved and copied deeply as a whole. It is saved as a
	/// segment: object id 0, version 0, the item count, then each item.
	/// </summary>
	public class ObjectLSCBuffer<T> : List<T>, IObjectLSC where T : IObjectLSC, new()
	{
		public void SaveToTarget(ISaveTarget cTarget)
		{
			SaveSegment32 cSegment = new SaveSegment32(cTarget);
			cSegment.Open();
			cTarget.PutInt16(0);	// object id
			cTarget.PutInt16(0);	// version
			cTarget.PutInt32(Count);
			for (int i = 0; i < Count; i++)
				this[i].SaveToTarget(cTarget);
			cSegment.Close();
		}

		/// <summary>
		/// Replaces the content; the source is left at the end of the segment on every exit.
		/// </summary>
		public int LoadFromSource(ILoadSource cSource)
		{
			long nAddr = cSource.GetAddr();
			int nSize = cSource.GetInt32();
			if (nSize <= 0)
				return -1;
			int nResult = -1;
			if (cSource.GetInt16() == 0 && cSource.GetInt16() >= 0)
			{
				int nCount = cSource.GetInt32();
				Clear();
				nResult = 0;
				for (int i = 0; i < nCount && nResult >= 0; i++)
				{
					T cItem = new T();
					nResult = cItem.LoadFromSource(cSource);
					if (nResult >= 0)
						Add(cItem);
				}
			}
			cSource.SetAddr(nAddr + nSize);
			return nResult < 0 ? -1 : 0;
		}

		/// <summary>
		/// A buffer of the same type holding deep copies of the items.
		/// </summary>
		public object CopyDeep()
		{
			ObjectLSCBuffer<T> cCopy = (ObjectLSCBuffer<T>)Activator.CreateInstance(GetType());
			foreach (T cItem in this)
				cCopy.Add((T)cItem.CopyDeep());
			return cCopy;
		}
	}

	/// <summary>
	/// Buffer of objects found by their key.
	/// </summary>
	public class ObjectKLSCBuffer<T> : ObjectLSCBuffer<T>, IObjectKLSCBuffer where T : IObjectLSC, IKeyProvider, new()
	{
		public int FindByKey(string sKey)
		{
			return FindIndex(cItem => cItem.Key == sKey);
		}

		/// <summary>
		/// The item with the key, or the default (null) if there is none.
		/// </summary>
		public T GetItemByKey(string sKey)
		{
			int nIndex = FindByKey(sKey);
			return nIndex < 0 ? default(T) : this[nIndex];
		}

		object IObjectKLSCBuffer.this[int nIndex]
		{
			get { return this[nIndex]; }
		}
	}
}
