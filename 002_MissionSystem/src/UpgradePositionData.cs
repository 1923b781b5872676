/*
 * Asset that holds start and end tween positions for upgrade layouts, each layout defaulting to
 * three slots. Instance loads the Resources asset named UpgradePositionData on first access and
 * caches it. It returns null if that asset cannot be found.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "UpgradePositionData", menuName = "Runner/Create UpgradePositionData",order =1)]
[ExecuteInEditMode]
public class UpgradePositionData : ScriptableObject 
{
	[Serializable]
	public class UpgradePosition
	{
		public Vector3 tweenPosStart;
		public Vector3 tweenPosEnd;
	}

	[Serializable]
	public class Layout
	{
		public UpgradePosition[] data = new UpgradePosition[3];
	}

	public Layout[] layouts;

	private static UpgradePositionData instance;

	public static UpgradePositionData Instance 
	{
		get {
			if (instance == null)
			{
				instance = Resources.Load<UpgradePositionData>("UpgradePositionData");
			}
			return instance;}
	}
}
