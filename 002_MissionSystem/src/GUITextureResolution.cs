/*
 * Sets a sibling UITexture to one of two textures based on the device GUIResolution reports;
 * Refresh reapplies the choice after Start.
 */
using UnityEngine;

public class GUITextureResolution : MonoBehaviour {

	public Texture2D ipad;
	public Texture2D iphone;

	private UITexture texture;
	
	private GUIResolution.Device device;
	
	/// <summary>
	/// Guards the one-time UITexture lookup, so repeated Refresh calls reuse it.
	/// </summary>
	private bool init;
	
	private static System.Collections.Generic.Dictionary<string, int> nameIndex;

	// Use this for initialization
	void Start()
	{
		Refresh();
	}	

	public void Refresh()
	{
		InitTexture();
		device = GUIResolution.instance.GetDevice();
		
		if(device!=null)
		{
			// Only iPhone4 and iPhone5 get the iphone texture; every other name, and a null
			// device, gets ipad.
			switch(device.name)
			{
				case	"iPad2x":// iPad Retina
					texture.mainTexture = ipad;
					break;
				
				case	"iPad":// iPad 3
					texture.mainTexture = ipad;
					break;

				case 	"iPhone4":
					texture.mainTexture = iphone;
					break;
				
				case	"iPhone5"://iPhone 5
					texture.mainTexture = iphone;
					break;
					
					
					//android
				case	"Nexus7":
					texture.mainTexture = ipad;
					break;
				
					
				default:
					
					texture.mainTexture = ipad;
					
					break;
			}
		}
		else
		{
			texture.mainTexture = ipad;
		}
	}
	
	void InitTexture()
	{
		if(!init)
		{
			init  = true;
			
			texture = transform.GetComponent<UITexture>();
		}
	}
}
