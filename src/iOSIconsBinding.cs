/// <summary>
/// Says whether to show rating, tell-a-friend and newsletter buttons. The first two always show;
/// the newsletter shows only outside the editor when haveSentUDID is true and
/// bfgsplash_newsletter_sent is false.
/// </summary>
public static class iOSIconsBinding
{
	public static bool MustShowRating()
	{
		return true;
	}

	public static bool MustShowTellAFriend()
	{
		return true;
	}

	public static bool MustShowNewsletterSubscriptionButton()
	{
		if(UnityEngine.Application.isEditor)
		{
			return false;
		}
		
		return BFGConfig.GetBool("haveSentUDID", false) && !BFGConfig.GetBool("bfgsplash_newsletter_sent", false);
	}
}
