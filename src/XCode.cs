/*
 * Opens a native web view from Unity through a function linked into the native build, passing all
 * five strings straight through to it.
 */
using UnityEngine;
using System.Runtime.InteropServices;      

public class XCode : MonoBehaviour {
	
	/// <summary>
	/// "__Internal" binds to a symbol statically linked into the app binary.
	/// </summary>
	[DllImport ("__Internal")] 	private static extern void _OpenWebView(string urlToOpen, string doneButtonText, string gameObject, string methodToCall, string parameterToPass);

	public static void OpenWebView(string url, string returnText, string gameObject, string methodToCall, string parameterToPass)  {	
		// Only the macOS editor skips the call; every other platform reaches the extern.
		if(Application.platform != RuntimePlatform.OSXEditor) {
			Debug.Log("Calling XCODE");
			_OpenWebView(url, returnText, gameObject, methodToCall, parameterToPass);
			Debug.Log("Done Calling XCODE");
		}
	}
}
