/*
 * Marks a field whose asset must be of a given type and, if forced, must sit under a Resources
 * folder. It also caches the resolved asset and its project path for each property id. FormatPath
 * turns a full path into its Resources-relative path without extension. FindFullResourcesAssetPath
 * maps such a path back to a project path by scanning every Resources folder under the data path,
 * and stores the result. SetAssetOf, GetAssetOf and IsAssetCached hold the loaded object, and a
 * fresh path lookup clears that object, so it has to be set again afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetPathAttribute : PropertyAttribute
{
    private bool forceResourcesPath;
    private System.Type assetType;

    private Dictionary<string, CachedElements> cachedElementsByProperty;

	public AssetPathAttribute( System.Type assetType, bool forceResourcesPath)
	{
        this.assetType = assetType;
        this.forceResourcesPath = forceResourcesPath;

        cachedElementsByProperty = new Dictionary<string, CachedElements>();
	}

    public System.Type AssetType
    {
        get { return this.assetType; }
    }

    public bool ForceResourcesPath
    {
        get { return this.forceResourcesPath; }
    }

    public bool IsAssetCached( string propertyId )
    {
        return cachedElementsByProperty.ContainsKey( propertyId ) && cachedElementsByProperty[propertyId].Asset != null;
    }

    public Object GetAssetOf( string propertyId )
    {
        if( cachedElementsByProperty.ContainsKey( propertyId ) )
        {
            return cachedElementsByProperty[propertyId].Asset;
        }

        return null;
    }

    public void SetAssetOf( string propertyId, Object asset )
    {
        if( !cachedElementsByProperty.ContainsKey( propertyId ) )
        {
            cachedElementsByProperty.Add( propertyId, new CachedElements() );
        }

        cachedElementsByProperty[propertyId].Asset = asset;
    }

    public bool IsValidPath( string path )
    {
        // When the flag is off, any path is accepted, including one outside a Resources folder.
        return !forceResourcesPath || path.Contains( "/Resources/" );
    }

    public string FormatPath( string originalPath )
    {
        // The path is expected to contain "/Resources/" and an extension dot; 11 is the length of
        // "/Resources/". For example, "Assets/Game/Resources/Icons/coin.png" becomes
        // "Icons/coin.png" here and "Icons/coin" after the next line.
        string resourcesPath = originalPath.Remove( 0, originalPath.LastIndexOf( "/Resources/" ) + 11 );
        resourcesPath = resourcesPath.Remove( resourcesPath.LastIndexOf( "." ) );

        return resourcesPath;
    }

    public string FindFullResourcesAssetPath( string propertyId, string resourcesAssetPath )
    {
        // Before trying to find it asset again, check if the Resource path is the same as the previous found asset.
        if(cachedElementsByProperty.ContainsKey( propertyId ) && cachedElementsByProperty[propertyId].AssetPath != string.Empty && FormatPath(cachedElementsByProperty[propertyId].AssetPath) == resourcesAssetPath)
        {
            // A cache hit returns without scanning the disk; an empty cached path never matches
            // here.
            return cachedElementsByProperty[propertyId].AssetPath;
        }

        // The file search pattern is the bare asset name plus a wildcard, so any extension
        // matches; each file's path under its Resources folder must then equal the path asked for.
        string assetName = resourcesAssetPath.Remove(0, resourcesAssetPath.LastIndexOf("/") + 1) + "*";
        // Application.dataPath is the project's Assets folder, so every folder named Resources at
        // any depth is searched.
        string[] resourcesDirectories = System.IO.Directory.GetDirectories(Application.dataPath, "Resources", System.IO.SearchOption.AllDirectories);
        foreach( string directory in resourcesDirectories )
        {
            string[] files = System.IO.Directory.GetFiles( directory, assetName, System.IO.SearchOption.AllDirectories );
            foreach( string file in files )
            {
                // FormatPath cuts at the last "/Resources/", so for nested Resources folders the
                // innermost one decides the match, and the first matching file is the one
                // returned.
                if( FormatPath( file ) == resourcesAssetPath )
                {
                    if( !cachedElementsByProperty.ContainsKey( propertyId ) )
                    {
                        cachedElementsByProperty.Add( propertyId, new CachedElements() );
                    }

                    // Everything before "Assets/" is dropped, so
                    // "C:/Proj/Assets/Resources/Icons/coin.png" is stored as
                    // "Assets/Resources/Icons/coin.png".
                    cachedElementsByProperty[propertyId].AssetPath = file.Remove(0, file.LastIndexOf("/Assets/") + 1);
                    // The cached object is cleared so an asset loaded for an earlier path is not
                    // returned for the new one.
                    cachedElementsByProperty[propertyId].Asset = null;
                    
                    return cachedElementsByProperty[propertyId].AssetPath;
                }
            }
        }

        // An empty string means no file matched and the cache is left unchanged.
        return string.Empty;
    }

    /// <summary>
    /// Holds one property's found project path (empty until a lookup succeeds) and its loaded
    /// asset.
    /// </summary>
    private class CachedElements
    {
        public string AssetPath;
        public Object Asset;

        public CachedElements()
        {
            this.Asset = null;
            this.AssetPath = string.Empty;
        }
    }
}
