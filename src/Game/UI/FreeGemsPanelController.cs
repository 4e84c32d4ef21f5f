/*
 * Each frame this checks whether the helpful-ads manager reports ready and opens or closes the
 * panel through the Animator's bool parameter. The panelIsOpen flag mirrors that bool, so Animator
 * writes happen only when readiness changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
	public class FreeGemsPanelController : MonoBehaviour 
	{
		private const string openPanelParameter = "OpenPanel";

		private Animator animator;
		/// <summary>
		/// The Animator bool is always set together with this flag.
		/// </summary>
		private bool panelIsOpen;

		private void Awake()
		{
			animator = GetComponent<Animator>();
		}

		private void Update()
		{
			if (FreeGemsAvailable() && !panelIsOpen)
			{
				OpenPanel();
			}
			else if (!FreeGemsAvailable() && panelIsOpen)
			{
				ClosePanel();
			}
		}

		private void OnEnable()
		{
			// Pushes the remembered state back to the Animator when the object is re-enabled.
			SetValuesToAnimator();
		}

		private void SetValuesToAnimator()
		{
			animator.SetBool(openPanelParameter, panelIsOpen);
		}

		private bool FreeGemsAvailable()
		{
			return Game.GlobalComponent.HelpfulAds.HelpfullAdsManager.Instance.IsReady;
		}

		private void OpenPanel()
		{
			animator.SetBool(openPanelParameter, true);
			panelIsOpen = true;
		}

		private void ClosePanel()
		{
			animator.SetBool(openPanelParameter, false);
			panelIsOpen = false;
		}
	}
}
