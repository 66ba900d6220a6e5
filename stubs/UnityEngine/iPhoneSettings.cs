// Stand-in for the engine's iPhoneSettings (not the engine): a device id made once per run and a fixed
// model name, as when played in the editor.
namespace UnityEngine
{
	public sealed class iPhoneSettings
	{
		private static readonly string _uniqueIdentifier = System.Guid.NewGuid().ToString("N");

		public static string uniqueIdentifier { get { return _uniqueIdentifier; } }

		public static string model { get { return "Editor"; } }
	}
}
