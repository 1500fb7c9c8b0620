using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The lobby's chat on the title screen: keeps its lines and shows them newest first, as
/// RoomChat does in a match. An "XJOIN" line shows as that user having joined.
/// </summary>
public class GlobalChat : MonoBehaviour {

    public UILabel GlobalChatLabel;
    public List<string> messages = new List<string>();

    public void SendCustomChat (string text) {
        if (text.StartsWith("XJOIN")) {
            text = "[E38800]" + text.Substring(5) + "[-] has joined the lobby";
        }
        messages.Add(text + " \n");
        UpdateChat();
    }

    public void UpdateChat () {
        string TotalChat = "";
        for (int i = 0; i < messages.Count; i++) {
            TotalChat = messages[i] + TotalChat;
        }
        GlobalChatLabel.text = TotalChat;
    }
}
