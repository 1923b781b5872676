/*
 * Holds runner settings in a ScriptableObject asset: whether a death applies force for each avatar
 * type, and the social account data. The singleton is loaded from Resources on first use. OnEnable
 * builds the type-to-flag map that ApplyForceToAvatarOfType reads, and SocialData resolves mail
 * and social network links for the account set in AppEventHandlerData.
 */
using System;
using System.Collections.Generic;
using CustomExtensions;
using UnityEngine;

namespace TemplateUtilities {
    [CreateAssetMenu(fileName = "RunnerParameters", menuName = "Template/Create Runner Parameters", order = 1)]
    public class RunnerParameters : ScriptableObject {

        public static RunnerParameters Instance {
            get {
                // Loaded once and cached; stays null if no asset named "Runner Parameters" is
                // under a Resources folder.
                if (instance == null) instance = Resources.Load<RunnerParameters>("Runner Parameters");
                return instance;
            }
        }

        [SerializeField]
        private bool applyForceWhenPlayerDead;

        [SerializeField]
        private bool applyForceWhenEnemyDead;

        [SerializeField]
        private SocialData socialData;

        private Dictionary<Type,bool> applyForceValues;

        private static RunnerParameters instance;

        public void OnEnable() {
            // Both enemy controller types share the enemy flag, while the player Controller gets
            // its own.
            applyForceValues = new Dictionary<Type, bool> {
                { typeof(Controller), applyForceWhenPlayerDead },
                { typeof(ControllerEnemyFollow), applyForceWhenEnemyDead },
                { typeof(ControllerEnemyRandom), applyForceWhenEnemyDead }
            };
        }

        public bool ApplyForceToAvatarOfType(Type type) {
            // Looks up the exact runtime type; any type not in the map throws
            // KeyNotFoundException.
            return applyForceValues[type];
        }

        public SocialData SocialData => socialData;

    }

    /// <summary>
    /// One account's contact mail and the social network links listed for it.
    /// </summary>
    [Serializable]
    public class AccountInfo {
        [SerializeField]
        private AppEventHandlerData.Account account;

        [SerializeField]
        private string mail;

        [SerializeField]
        private SocialNetworkParameters[] socialNetworksParameters;

        public AppEventHandlerData.Account Account {
            get {
                return account;
            }
        }

        public SocialNetworkParameters[] SocialNetworksParameters {
            get {
                return socialNetworksParameters;
            }
        }

        public string Mail => mail;
    }

    [Serializable]
    public class SocialData {
        /// <summary>
        /// Uses the AccountInfo whose Account matches the current AppEventHandlerData account.
        /// </summary>
        public string AccountMail => accountsInfo.Find(accountInfo => accountInfo.Account == AppEventHandlerData.Instance.account).Mail;

        public Dictionary<SocialNetworkParameters.Ids,SocialNetworkInfo> AccountSocialNetworks {
            get {
                // Builds a new dictionary on each read, joining the current account's network
                // links with the configuration of the same Id. Two entries with one Id make Add
                // throw ArgumentException.
                Dictionary<SocialNetworkParameters.Ids,SocialNetworkInfo> socialNetworksInfo = new Dictionary<SocialNetworkParameters.Ids, SocialNetworkInfo>();

                SocialNetworkParameters[] socialNetworksParameters = accountsInfo.Find(accountInfo => accountInfo.Account == AppEventHandlerData.Instance.account).SocialNetworksParameters;

                foreach (var socialNetworkInfo in socialNetworksParameters)
                {
                    SocialNetworkConfiguration conf = socialNetworksConfiguration.Find(network => network.Id == socialNetworkInfo.Id);
                    socialNetworksInfo.Add(socialNetworkInfo.Id, new SocialNetworkInfo(socialNetworkInfo.Url, conf.PackageId, conf.PackageName,socialNetworkInfo.PackageUrl));
                }

                return socialNetworksInfo;
            }
        }

        [SerializeField]
        private SocialNetworkConfiguration[] socialNetworksConfiguration;

        [SerializeField]
        private AccountInfo[] accountsInfo;
    }

    /// <summary>
    /// Per-network app identity, matched by Id to an account's SocialNetworkParameters.
    /// </summary>
    [Serializable]
    public class SocialNetworkConfiguration {
        [SerializeField]
        private SocialNetworkParameters.Ids id;

        [SerializeField]
        private string iosPackageId;

        [SerializeField]
        private string androidPackageId;

        public SocialNetworkParameters.Ids Id => id;

        public string PackageId => iosPackageId;

        [SerializeField]
        private string packageName;

        public string PackageName => packageName;

    }

    [Serializable]
    public class SocialNetworkParameters {
        public enum Ids {
	    Facebook,
	    Twitter,
	    GooglePlus,
            Weibo
	}

        [SerializeField]
        private Ids id;

        [SerializeField]
        private string url;

        [SerializeField]
        private string iosPackageUrl;

        [SerializeField]
        private string androidPackageUrl;

        public Ids Id => id;

        public string Url => url;

        public string PackageUrl => iosPackageUrl;
    }
}
