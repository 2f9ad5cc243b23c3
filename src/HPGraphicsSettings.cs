namespace DRARORO
{
	/// <summary>
	/// The engine's graphics settings, held by HPEngineSettings. It names no member of its own: the base class
	/// serializes it.
	/// </summary>
	public class HPGraphicsSettings : HPSerializable
	{
	}
}
