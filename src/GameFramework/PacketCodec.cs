namespace GameFramework
{
	/// <summary>
	/// Packet body codec. Nothing on this game's connections is encoded, so decoding copies the
	/// body as it is and returns its size.
	/// </summary>
	public static class PacketCodec
	{
		public static int _Decode_FromServer(int size, byte[] inBuffer, byte[] outBuffer)
		{
			System.Buffer.BlockCopy(inBuffer, 0, outBuffer, 0, size);
			return size;
		}
	}
}
