using System.Collections.Generic;

namespace Asset
{
	/// <summary>
	/// One MENU section of Configs/Menu: the building menu id, the script added to its unlocked
	/// buttons and its items.
	/// </summary>
	public class MenuInfo
	{
		public int menuID;

		public string script;

		public List<MenuItemInfo> menuItems;
	}
}
