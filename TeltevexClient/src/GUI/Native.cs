using System;

namespace Teltevex.Client.GUI
{
	public static class Native
	{
		// gives memory back after large work
		public static void FlushMemory()
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}
	}
}
