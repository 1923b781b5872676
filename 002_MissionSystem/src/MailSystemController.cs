/*
 * Loads saved mail system state when the scene starts and saves it whenever the application loses
 * focus. If loading yields null, a fresh set of numOffers offers is created in the shared
 * container.
 */
using UnityEngine;
using MailSystem;

public class MailSystemController : MonoBehaviour
{
	private IMailSystemStorage         mailSystemStorage ;

	[SerializeField]
	private int                        numOffers = 6;


	private void Start()
	{
		mailSystemStorage = new XmlMailSystemStorage();
		mailSystemStorage.Load(mailSystemLoaded);
	}

	/// <summary>
	/// A loaded container was already filled by the storage, so only the null case needs work here.
	/// </summary>
	private void mailSystemLoaded(MailSystemContainer mailSystemLoaded)
	{
		if (mailSystemLoaded == null)
		{
			MailSystemContainer.Instance.GetNewMailSystem(numOffers);
		}
	}

	/// <summary>
	/// Losing focus is the only point in this class where state is written.
	/// </summary>
	private void OnApplicationFocus(bool hasFocus)
	{
		if (!hasFocus)
		{
			mailSystemStorage.Save(MailSystemContainer.Instance);
		}
	}
}
