/*
 * Picks the update-popup provider by runtime platform. On Android the provider calls a static Java
 * method through Unity's AndroidJavaClass bridge. On every other platform the provider's
 * ShowUpdatePopup does nothing.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.NativePopup.Factory
{
	public static class NativePopupFactory {
		public static INativePopupProvider CreateProvider(){
			if (Application.platform == RuntimePlatform.Android)
				return new AndroidNativePopupProvider();
			return new DefaultNativePopupProvider();
		}
	}
	
	public class AndroidNativePopupProvider : INativePopupProvider
	{
		const string methodName = "ShowMessagePopup";

		public void ShowUpdatePopup(string title, string message, string buttonText, string url)
		{
			// The using block disposes the Java class handle right after the single call.
			using (AndroidJavaClass radialFinishPopupManager = new AndroidJavaClass("com.welnevan.popup.UpdatePopupManager" ))
			{
				// The arguments are passed to the static method in order: title, message, button
				// text, url.
				radialFinishPopupManager.CallStatic(methodName, title, message, buttonText, url);
			}
		}
	}
	
	[LogAttributes("DefaultNativePopupProvider")]
	public class DefaultNativePopupProvider : INativePopupProvider
	{
		public void ShowUpdatePopup(string title, string message, string buttonText, string url)
		{
		}
	}
}
