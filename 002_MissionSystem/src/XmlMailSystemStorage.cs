/*
 * Stores the mail system in an XML file under the app's persistent data path. Save copies the
 * container's offers and progress indices into a SerializedOffersContainer and writes it; Load
 * reads it back, appends each stored offer to the shared container, restores the indices and
 * passes the container to the callback. Bars, odds, equivalences and cooldowns are not in the
 * file; the container takes those from InitMailSystem.
 */
using MailSystem;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class XmlMailSystemStorage : IMailSystemStorage
{
    private SerializedOffersContainer serializedOffers;
	private XmlSerializer             serializer;

	public class SerializedOffer
	{
		public MailSystemOfferController.OfferStatus Status;
		public OfferRewardType	                     RewardType;
		public int                                   Amount;
		public System.DateTime                       StartTime;

		/// <summary>
		/// XmlSerializer needs a parameterless constructor; the stored values then overwrite these
		/// defaults.
		/// </summary>
		public SerializedOffer() : this(MailSystemOfferController.OfferStatus.None, OfferRewardType.Coin, 0, System.DateTime.Now)
		{

		}

		public SerializedOffer(MailSystemOfferController.OfferStatus status, OfferRewardType rewardType, int amount, System.DateTime startTime)
		{
			Status     = status;
			RewardType = rewardType;
			Amount     = amount;
			StartTime  = startTime;
		}
	}

	public class SerializedOffersContainer
	{
		/// <summary>
		/// A fixed array of 6; Save writes by index, so more than 6 offers would overflow it, and
		/// fewer leave empty slots.
		/// </summary>
		public SerializedOffer[] Offers = new SerializedOffer[6];
		public int PartialProgress;
		public int IProgressBar;
		public int IGoal;
	}

	public XmlMailSystemStorage()
	{
		serializer = new XmlSerializer(typeof(SerializedOffersContainer));
		serializedOffers = new SerializedOffersContainer();
	}

	public void Load(MailSystemLoadedCallback mailSystemLoaded)
	{
        // OpenOrCreate makes an empty file on first run; deserializing it throws
        // InvalidOperationException, so the callback gets null and the controller builds a new
        // mail system.
        FileStream stream = new FileStream(Application.persistentDataPath + "/MailSystem.data", FileMode.OpenOrCreate);

        try
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // A null resolver keeps the reader from fetching external resources named in the file.
            settings.XmlResolver = null;
            serializedOffers = serializer.Deserialize(XmlReader.Create(stream, settings)) as SerializedOffersContainer;
            
            for (int i = 0; i < serializedOffers.Offers.Length; i++)
            {
                // Slots past the offers saved are empty.
                if (serializedOffers.Offers[i] == null) continue;
                MailSystemOffer offer = new MailSystemOffer(serializedOffers.Offers[i].Status, serializedOffers.Offers[i].RewardType, serializedOffers.Offers[i].Amount, serializedOffers.Offers[i].StartTime);
                // Appended, so loading expects the container's offer list to be empty beforehand.
                MailSystemContainer.Instance.AddOffer(offer);
            }
            
            MailSystemContainer.Instance.IGoal            = serializedOffers.IGoal;
            MailSystemContainer.Instance.IProgressBar     = serializedOffers.IProgressBar;
            MailSystemContainer.Instance.PartialProgress  = serializedOffers.PartialProgress;
            mailSystemLoaded(MailSystemContainer.Instance);
        }
        catch (XmlException)
        {
            mailSystemLoaded(null);
        }
        catch (System.InvalidOperationException)
        {
            mailSystemLoaded(null);
        }
        finally
        {
            stream.Close();
        }
	}

	/// <summary>
	/// FileMode.Create truncates any earlier file; every exception is swallowed, so a failed write
	/// is not reported to the caller.
	/// </summary>
	private void save(SerializedOffersContainer serializedOffers)
	{
        FileStream stream = null;

        try
        {
            stream = new FileStream(Application.persistentDataPath + "/MailSystem.data", FileMode.Create);
            serializer.Serialize(stream, serializedOffers);
        }
        catch (System.Exception e)
        {
             // Nothing to do here
        }
        finally
        {
            if (stream != null)
            {
                stream.Close();
            }         
        }
	}

	/// <summary>
	/// Builds a fresh snapshot on each call; the serializedOffers field is not used here.
	/// </summary>
	public void Save(MailSystemContainer offersContainer)
	{
		SerializedOffersContainer serializedOffers = new SerializedOffersContainer();
		for (int i=0; i<offersContainer.Offers.Count; i++)
		{
			serializedOffers.Offers[i] = new SerializedOffer(offersContainer.Offers[i].Status, offersContainer.Offers[i].RewardType, offersContainer.Offers[i].Amount, offersContainer.Offers[i].StartTime);
		}

		serializedOffers.IGoal           = offersContainer.IGoal;
		serializedOffers.IProgressBar    = offersContainer.IProgressBar;
		serializedOffers.PartialProgress = offersContainer.PartialProgress;

		save(serializedOffers);
	}
}
