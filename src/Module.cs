using System.Collections.Generic;

/// <summary>
/// The numbers the call sites ask for, each keyed by the call's value; every method returns the
/// same table's entry.
/// </summary>
internal static class Module
{
	/// <summary>
	/// Each key maps to one value; an absent key makes Values[key] throw KeyNotFoundException.
	/// </summary>
	private static readonly Dictionary<uint, int> Values = new Dictionary<uint, int>
	{
		{ 191229953u, 1 }, { 151359138u, 1 },
		{ 672158495u, 2 }, { 986841845u, 2 },
		{ 991015877u, 0 }, { 4280973542u, 0 }, { 3748914372u, 0 }, { 3995504723u, 0 }, { 3445972705u, 0 },
		{ 3671379745u, 1 }, { 4281093034u, 1 }, { 765679867u, 1 }, { 590717188u, 1 },
		{ 2408696832u, 1 },
		{ 3317370801u, 16 },
		{ 3711437592u, 3 },
		{ 3241303403u, 48 }, { 1517009964u, 58 },
		{ 2231398597u, 97 }, { 3302653585u, 123 },
		{ 3700760852u, 65 }, { 3833483227u, 91 },
		{ 2695678045u, 3 }, { 842288526u, 5 },
		{ 1465168820u, 48 }, { 2788341154u, 16 },
		{ 2673783850u, 0 },
		{ 15762626u, 32 }, { 3656683556u, -1 },
		{ 3515885387u, 1000 }, { 2801290247u, 3000 },
		{ 2633813588u, 1000 }, { 3111309299u, 5000 }, { 3268417708u, 5000 },
		{ 3432850668u, 0 },
		{ 329452183u, 1 }, { 2638089142u, 2 },
		{ 1292096495u, unchecked((int)2166136261u) }, { 407787125u, 16777619 }
	};

	private static T Get<T>(uint key)
	{
		// Boxing then unboxing requires T to be exactly int. Any other T, even long, throws
		// InvalidCastException.
		return (T)(object)Values[key];
	}

	/// <summary>
	/// These accessors all return the same entry for a given key.
	/// </summary>
	internal static T bx<T>(uint key) { return Get<T>(key); }
	internal static T bv<T>(uint key) { return Get<T>(key); }
	internal static T bs<T>(uint key) { return Get<T>(key); }
	internal static T cb<T>(uint key) { return Get<T>(key); }
	internal static T bu<T>(uint key) { return Get<T>(key); }
	internal static T bw<T>(uint key) { return Get<T>(key); }
	internal static T br<T>(uint key) { return Get<T>(key); }
	internal static T ca<T>(uint key) { return Get<T>(key); }
	internal static T bt<T>(uint key) { return Get<T>(key); }
	internal static T bz<T>(uint key) { return Get<T>(key); }
}
