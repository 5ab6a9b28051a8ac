/*
 * Describes one upload chunk: an inclusive byte range, the size of the whole file and the chunk's
 * number. The setters are private, so only the four-argument constructor can fill them in.
 */
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Glue.Rest.Client.Hints;
using Autodesk.Bim360.Support.Extensions;
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints
{
	public class ChunkInfo
	{
		private long _from;
		public long From {
			get
			{
				return _from;
			}
			private set { _from = value; }
		}

		private long _to;
		public long To {
			get
			{
				return _to;
			}
			private set { _to = value; }
		}

		public long Size 
		{ 
			get
			{
				// Both ends are inclusive, so From 0 and To 1023 give Size 1024. The parameterless
				// constructor leaves both at zero, which gives Size 1.
				return _to - _from + 1;
			}
		}

		private long _totalFileSize;
		public long TotalFileSize
		{
			get
			{
				return _totalFileSize;
			}
			private set { _totalFileSize = value; }
		}

		private int _chunkNumber;
		public int ChunkNumber
		{
			get
			{
				return _chunkNumber;
			}
			private set { _chunkNumber = value; }
		}

		public ChunkInfo()
		{ }


		public ChunkInfo(long from, long to, long totalFileSize, int chunkNumber)
		{
			From = from;
			To = to;
			TotalFileSize = totalFileSize;
			ChunkNumber = chunkNumber;
		}
	}
}
