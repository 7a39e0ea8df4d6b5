using System;

namespace Start
{
	/// <summary>
	/// The start: registers the scenes, opens the Hangar and plays the commands read from standard
	/// input, one a line (see Host).
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			Host.Register();
			Host.Start();
			Host.Run(Console.In, Console.Out);
		}
	}
}
