namespace Security
{
	/// <summary>
	/// Security CRC16_CCITT 的摘要说明。
	/// </summary>
	public class Crc16Ccitt
	{
		// CRC 乘式多项式，与位数相关
		private const ushort poly = 4129;

		// 对齐表，用于计算较高八位
		// 表是0（提高效率），但是每个条目保持不变
		// 指数及其对应条目背后的逻辑就是
		// 我们尝试减少使用的“1”的数量。
		// 如果我们不使用这些预存的值，
		// 我们必须每八位进行256次运算（而不是每八位只用一个表）。
		private ushort[] table = new ushort[256];

		// 用于对齐余数（如果必要，在调用ComputeChecksum之前就设置）。
		private ushort initialValue = 0;

		/// <summary>
		/// Builds a 256-entry lookup table for polynomial 4129 (0x1021), processed high bit first.
		/// The register starts at 0xFFFF, so an empty input returns 0xFFFF.
		/// </summary>
		public Crc16Ccitt()
		{
			// other common values are 0xFFFF, 0x1D0F, or 0
			ushort InitVal = 0xFFFF;
			initialValue = InitVal;

			ushort temp, a;
			for(int i=0; i<table.Length; ++i)
			{
				temp = 0;
				a = (ushort)(i << 8);
				for(int j=0; j<8; ++j)
				{
					if(((temp ^ a) & 0x8000) != 0)
					{
						temp = (ushort) ((temp << 1) ^ poly);
					}
					else
					{
						temp <<= 1;
					}
					a <<= 1;
				}
				table[i] = temp;
			}
		}

		/// <summary>
		/// 计算CRC
		/// </summary>
		/// <param name="bytes"></param>
		/// <returns></returns>
		public ushort ComputeChecksum(byte[] bytes)
		{
			ushort crc = initialValue;
			for(int i = 0; i < bytes.Length; ++i)
			{
				// The register's high byte is XORed with the input byte to pick the table entry.
				// The ushort cast drops bits shifted past 16.
				crc = (ushort)((crc << 8) ^ table[((crc >> 8) ^ (0xff & bytes[i]))]);
			}
			return crc;
		}

		/// <summary>
		/// 计算CRC
		/// </summary>
		/// <param name="bytes"></param>
		/// <returns></returns>
		public byte[] ComputeChecksumBytes(byte[] bytes)
		{
			ushort crc = ComputeChecksum(bytes);
			byte[] result = new byte[2];
			// High byte first: a CRC of 0x1234 is sent as 12 34.
			result[0] = (byte)(crc >> 8);
			result[1] = (byte)(crc & 0xFF);
			return result;
		}
	}
}
