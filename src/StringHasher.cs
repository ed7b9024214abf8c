/// <summary>
/// Folds selected characters of a string into a 32-bit hash, each by XOR then multiply.
/// </summary>
internal sealed class StringHasher
{
	internal static uint ComputeHash(string text)
	{
		uint result = 0u;
		// Null input returns zero.
		if (text != null)
		{
			result = (uint)Module.cb<int>(1292096495u);
			for (int index = Module.bu<int>(3445972705u); index < text.Length; index += Module.bv<int>(765679867u))
			{
				result = (text[index] ^ result) * (uint)Module.bt<int>(407787125u);
			}
		}
		return result;
	}
}
