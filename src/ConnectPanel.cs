/*
 * Loads the saved player name into the input; edits update settings and the Photon player name.
 */
using UnityEngine;

public class ConnectPanel : MonoBehaviour {
	public UIInput IpPlayername;

	void Start () {
	    IpPlayername.value=SettingsManager.GetPlayername();
	}
	
	public void OnChange () {
		SettingsManager.SetPlayername(IpPlayername.value);
		// Takes the name back from settings, not directly from the input.
		PhotonNetwork.player.name=SettingsManager.GetPlayername();
	}
}
