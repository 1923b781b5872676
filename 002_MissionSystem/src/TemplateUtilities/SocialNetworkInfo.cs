namespace TemplateUtilities
{
    /// <summary>
    /// Where to find a social network of the account: its page and its app.
    /// </summary>
    public class SocialNetworkInfo
    {
        public readonly string Url;
        public readonly string PackageId;
        public readonly string PackageName;
        public readonly string PackageUrl;

        public SocialNetworkInfo(string url, string packageId, string packageName, string packageUrl)
        {
            Url = url;
            PackageId = packageId;
            PackageName = packageName;
            PackageUrl = packageUrl;
        }
    }
}
