// Stand-in for the ad service: there is no ad network here, so no rewarded ad is ready until a caller says so.
using UnityEngine;

namespace Game.GlobalComponent.HelpfulAds
{
	public class HelpfullAdsManager : MonoBehaviour
	{
		public static HelpfullAdsManager Instance;

		/// <summary>Whether a rewarded ad is loaded.</summary>
		public bool IsReady;

		private void Awake()
		{
			Instance = this;
		}
	}
}
