/*
 * Photon room chat: SendChat broadcasts the input through the Chat RPC and clears the input. Chat
 * prefixes the sender's name, GlobalChat adds the line as is, and both redraw the label. UserLost
 * makes every other client win and the sender lose.
 */
using UnityEngine;
using System.Collections.Generic;



[RequireComponent(typeof(PhotonView))]
public class RoomChat : Photon.MonoBehaviour {

	public UILabel ChatInput;
	public List<string> messages = new List<string>();
	public string TotalChat;
	public UILabel ChatArea ;

	// Use this for initialization
	void Start () {
	
	}

	
	// Update is called once per frame
	void Update () {
	
	}

	public void DoGlobalChat(string chat){
		photonView.RPC ("GlobalChat", PhotonTargets.All, chat);

	}
	
	public void SendChat () {
		photonView.RPC ("Chat",  PhotonTargets.All,this.ChatInput.text);
		this.ChatInput.parent.GetComponent<UIInput>().value = string.Empty;
		
		this.ChatInput.text = string.Empty ;
	}
	
	[PunRPC]
	public void Chat (string newLine, PhotonMessageInfo mi)
	{
		string senderName ; 
		// The name falls back to "player " plus the ID when empty, and to "Player" when there is
		// no sender.
		if (mi.sender != null)
		{

			if (!string.IsNullOrEmpty(mi.sender.name))
			{
				senderName = mi.sender.name;
			}
			else
			{
				senderName = "player " + mi.sender.ID;
			}
		}
		else
		{
			senderName = "Player";
		}
		
		// Empty lines are not stored, but the label is still redrawn.
		if(newLine != string.Empty){
			messages.Add(senderName + ": " + newLine + " \n");
		}else {
			
		}
		
		UpdateChat();
	}

	[PunRPC]
	public void GlobalChat (string newLine, PhotonMessageInfo mi)
	{
		messages.Add (newLine + " \n");
		
		UpdateChat();
	}

	//RPC FUNCTUONS
	[PunRPC]
	public void UserLost (PhotonMessageInfo mi)
	{
		Debug.Log(mi.sender.name + " Lost!!!");
		GameObject UIRoot = GameObject.Find("UI Root");
		if (mi.sender.ID != PhotonNetwork.player.ID){
			UIRoot.GetComponent<PowerBars>().Win();
		}else {
			UIRoot.GetComponent<PowerBars>().Lost();
		}
	}

	public void UpdateChat(){


		TotalChat = "" ; 
		// Each message is prepended, so the newest shows at the top: messages a, b, c give "cba".
		for (int i = 0; i < messages.Count; i++) {
			TotalChat = messages[i] + TotalChat ;
		} 
		
		ChatArea.text = TotalChat ;


	}


	// just in case you need to manually add a line
	public void AddLine(string newLine)
	{
		// Does not call UpdateChat; the line appears at the next redraw.
		messages.Add(newLine);
	}



}
