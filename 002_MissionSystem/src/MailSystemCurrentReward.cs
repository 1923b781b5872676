/*
 * Shares a reward type and amount through one lazily created instance.
 */
using MailSystem;

public class MailSystemCurrentReward
{
	public OfferRewardType         RewardType;
	public int                     Amount;

	private static MailSystemCurrentReward instance;

	public static MailSystemCurrentReward Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MailSystemCurrentReward();
			}
			
			return instance;
		}
	}
}
