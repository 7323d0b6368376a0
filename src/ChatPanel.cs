using UnityEngine;

/// <summary>
/// Tells in the chat when players join or leave.
/// </summary>
public class ChatPanel : MonoBehaviour
{
	public UILabel LbChat;

	public void PlayerAddMessage(PhotonPlayer player)
	{
		AddLine(string.Format(Localization.Get("chat_player_joined"), player.name));
	}

	public void PlayerLeftMessage(PhotonPlayer player)
	{
		AddLine(string.Format(Localization.Get("chat_player_left"), player.name));
	}

	private void AddLine(string line)
	{
		LbChat.text += line + "\n";
	}
}
