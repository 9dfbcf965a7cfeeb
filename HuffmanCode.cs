/// <summary>
/// A Huffman code with its bit length.
/// </summary>
internal struct HuffmanCode
{
	/// <summary>
	/// Code is filled from Length by q.bpj.
	/// </summary>
	public int Code;
	public int Length;
}
