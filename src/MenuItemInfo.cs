/*
 * Plain data with no behaviour; each public field keeps its type's default until set, so unset
 * strings are null and unset numbers zero.
 */
namespace Asset
{
	/// <summary>
	/// One MENU_ITEM section of Configs/Menu.
	/// </summary>
	public class MenuItemInfo
	{
		public string itemName;

		public string textID;

		public string type;

		public string action;

		public string tooltipTitleID;

		public string tooltipTextID;

		public string font;

		public int buttonUID;

		public int submenuID;

		public int unlockedLevel;

		public float positionX;

		public float positionY;

		public bool hasResourcePopup;

		public bool hasTextPopup;
	}
}
