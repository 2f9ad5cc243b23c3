namespace DRARORO
{
	/// <summary>
	/// An aura that a boost tower applies, listed by BoostTowerDescription. It names no member of its own: the
	/// base class serializes it.
	/// </summary>
	public class BoostAuraReference : HPSerializable
	{
	}
}
