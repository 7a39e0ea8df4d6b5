/*
 * Checks, inside the shared engine, that a popup's back press hides the popup and brings back the
 * panel shown before it.
 */
using Dordevel.UI;
using UnityEngine;
using Xunit;

namespace Tests
{
	[Collection("engine")]
	public class ScreenTests
	{
		static T Screen<T>(string name) where T : AbstractScreen
		{
			T screen = new GameObject(name).AddComponent<T>();
			screen.Init();
			return screen;
		}

		[Fact]
		public void BackHidesThePopupAndReturnsToThePanel()
		{
			InProcess.Load("Hangar");
			AbstractPanel panel = Screen<AbstractPanel>("Panel");
			AbstractPopup popup = Screen<AbstractPopup>("Popup");
			Assert.False(panel.gameObject.activeSelf);

			panel.Show();
			popup.Show();
			// The panel is switched off here so that the final check proves the back press itself
			// reactivates it.
			panel.gameObject.SetActive(false);
			popup.OnBackPressed();

			Assert.False(popup.gameObject.activeSelf);
			Assert.True(panel.gameObject.activeSelf);
		}
	}
}
