// Stand-in for the licence server: it refuses every key, so no licence passes.
namespace Teltevex.Client {
	public static class LicenseServer {

		public static bool Activate(string Key) {
			return false;
		}
	}
}
