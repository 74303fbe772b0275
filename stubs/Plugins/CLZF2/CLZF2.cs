// Stand-in for the CLZF2 plug-in: LZF compression (literal runs and back references within 8 KiB).
using System;
using System.Collections.Generic;

public static class CLZF2
{
	private const int MAX_LITERAL = 32;
	private const int MAX_OFFSET = 1 << 13;
	private const int MAX_MATCH = 2 + 7 + 255;
	private const int HASH_BITS = 14;

	public static byte[] Compress(byte[] inputBytes)
	{
		List<byte> output = new List<byte>();
		List<byte> literals = new List<byte>();
		int[] table = new int[1 << HASH_BITS];
		for (int k = 0; k < table.Length; k++) table[k] = -1;

		int i = 0;
		while (i < inputBytes.Length)
		{
			int match = -1;
			if (i + 2 < inputBytes.Length)
			{
				uint triple = (uint)(inputBytes[i] << 16 | inputBytes[i + 1] << 8 | inputBytes[i + 2]);
				int hash = (int)(triple * 2654435761u >> (32 - HASH_BITS));
				match = table[hash];
				table[hash] = i;
				if (match < 0 || i - match - 1 >= MAX_OFFSET || inputBytes[match] != inputBytes[i]
					|| inputBytes[match + 1] != inputBytes[i + 1] || inputBytes[match + 2] != inputBytes[i + 2])
					match = -1;
			}
			if (match < 0)
			{
				literals.Add(inputBytes[i++]);
				if (literals.Count == MAX_LITERAL) FlushLiterals(output, literals);
				continue;
			}
			FlushLiterals(output, literals);
			int length = 3;
			int max = Math.Min(MAX_MATCH, inputBytes.Length - i);
			while (length < max && inputBytes[match + length] == inputBytes[i + length]) length++;
			int offset = i - match - 1;
			int code = length - 2;
			if (code < 7)
			{
				output.Add((byte)(code << 5 | offset >> 8));
			}
			else
			{
				output.Add((byte)(7 << 5 | offset >> 8));
				output.Add((byte)(code - 7));
			}
			output.Add((byte)offset);
			i += length;
		}
		FlushLiterals(output, literals);
		return output.ToArray();
	}

	public static byte[] Decompress(byte[] inputBytes)
	{
		List<byte> output = new List<byte>();
		int i = 0;
		while (i < inputBytes.Length)
		{
			int control = inputBytes[i++];
			if (control < MAX_LITERAL)
			{
				for (int n = 0; n <= control; n++) output.Add(inputBytes[i++]);
				continue;
			}
			int length = control >> 5;
			if (length == 7) length += inputBytes[i++];
			int from = output.Count - ((control & 0x1f) << 8) - inputBytes[i++] - 1;
			if (from < 0) throw new FormatException("LZF back reference before the start of the data");
			for (int n = 0; n < length + 2; n++) output.Add(output[from + n]);
		}
		return output.ToArray();
	}

	private static void FlushLiterals(List<byte> output, List<byte> literals)
	{
		if (literals.Count == 0) return;
		output.Add((byte)(literals.Count - 1));
		output.AddRange(literals);
		literals.Clear();
	}
}
