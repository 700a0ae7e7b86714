using Microsoft.Win32;

namespace Teltevex.Client
{
	/// <summary>
	/// Small values kept in the user's registry under Software\Teltevex (Mono keeps a registry of its own).
	/// </summary>
	public static class Reg
	{
		const string Key = @"Software\Teltevex";

		// null when the value was never written
		public static string Read(string Name)
		{
			using (RegistryKey K = Registry.CurrentUser.OpenSubKey(Key))
			{
				return K == null ? null : K.GetValue(Name) as string;
			}
		}

		public static void Write(string Name, string Value)
		{
			using (RegistryKey K = Registry.CurrentUser.CreateSubKey(Key))
			{
				K.SetValue(Name, Value);
			}
		}
	}
}
