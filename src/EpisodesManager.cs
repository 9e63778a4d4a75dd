using System.Collections.Generic;

/// <summary>
/// The playable contents: the base game and the expansion, each tied to its store product and to
/// its slot in the saved purchase list. One content is selected at a time.
/// </summary>
public class EpisodesManager
{
	public class GameContent
	{
		public readonly string ProductIdentifier;
		public readonly int SaveGameIndex;

		public GameContent(string productIdentifier, int saveGameIndex)
		{
			ProductIdentifier = productIdentifier;
			SaveGameIndex = saveGameIndex;
		}

		public bool Purchased
		{
			get { return SaveGameGlobals.Instance.DLCPurchased[SaveGameIndex] == 1; }
		}
	}

	private static EpisodesManager mInstance = null;

	public static EpisodesManager Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new EpisodesManager();
			}
			return mInstance;
		}
	}

	public List<GameContent> ContentList { get; private set; }
	public GameContent SelectedContent { get; private set; }

	private EpisodesManager()
	{
		ContentList = new List<GameContent>();
		ContentList.Add(new GameContent(ProgressManager.DefaultEpisodeProductIdentifier, 0));
		ContentList.Add(new GameContent(LORVOZAConfig.FirstExpansionProductIdentifier, 1));
		SelectedContent = ContentList[0];
	}

	public void SelectContent(GameContent content)
	{
		SelectedContent = content;
	}
}
