/*
 * Declares the platform enumeration, whose only member, Android, is 0.
 */
namespace PELTARO
{
	public enum PlatformEnum
	{
		Android,
	}
}
