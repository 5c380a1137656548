/*
 * Declares the product type enumeration, whose only member, Consumable, is 0.
 */
namespace PELTARO
{
	public enum IAPProductType
	{
		Consumable,
	}
}
