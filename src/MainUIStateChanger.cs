/*
 * Opens the UI state named by the main scene parameters at start, then enables back navigation
 * after HandleDelay's delay of 1.
 */
using UnityEngine;
using Jalrinor.Cs;
using Jalrinor.UI;

public class MainUIStateChanger : MonoBehaviour {

	void Start () {

		var mainParam = ShooterSceneParam.GetSceneParam<MainSceneParam> ("ShooterMain");
		ShooterUIManager.Instance.Next (mainParam.uiStateName, mainParam.messages);
		SingletonScript<Handler>.Instance.HandleDelay ((Handler.Message _) => {
			ShooterUIManager.Instance.canBack = true;
		}, 1);
	}
}
