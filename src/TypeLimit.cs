using System;

/// <summary>
/// Item kinds an item roll may pick from; combine with | (see GameController.GetRandomItemID).
/// </summary>
[Flags]
public enum TypeLimit
{
	weaponType = 1,
	foodType = 2,
	partType = 4
}
