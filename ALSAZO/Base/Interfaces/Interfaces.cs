using ALSAZO.Base.MemoryStream;

namespace ALSAZO.Base.Interfaces
{
	public interface ICopyDeepProvider
	{
		object CopyDeep();
	}

	/// <summary>
	/// Returns 0 on success, less than 0 on failure.
	/// </summary>
	public interface ILoadable
	{
		int LoadFromSource(ILoadSource cSource);
	}

	public interface ISaveable
	{
		void SaveToTarget(ISaveTarget cTarget);
	}

	/// <summary>
	/// An object that can be loaded, saved and copied deeply.
	/// </summary>
	public interface IObjectLSC : ILoadable, ISaveable, ICopyDeepProvider
	{
	}

	public interface IKeyProvider
	{
		string Key { get; }
	}

	/// <summary>
	/// A buffer of keyed objects.
	/// </summary>
	public interface IObjectKLSCBuffer : IObjectLSC
	{
		int Count { get; }
		object this[int nIndex] { get; }
		/// <summary>
		/// Index of the item with the key, -1 if there is none.
		/// </summary>
		int FindByKey(string sKey);
	}
}
