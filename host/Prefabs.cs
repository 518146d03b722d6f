// What the prefabs and objects behind the game's GameObject fields hold: the components the code takes from them.
using System;
using System.Collections.Generic;

static partial class Inspector
{
	static readonly Dictionary<string, Type[]> parts = new Dictionary<string, Type[]>
	{
		{ "VendorMenu.itemButtonPrefab", new[] { typeof(VendorItemButton) } },
	};
	static readonly Dictionary<string, Type[]> beside = new Dictionary<string, Type[]>
	{
	};
}
