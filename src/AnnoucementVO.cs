/*
 * Serializable announcement with an ID, a message, an image URL, accept and decline labels and a
 * destination; the constructor sets only the ID.
 */
using System;
using UnityEngine;

[Serializable]
public class AnnoucementVO {
	public string ID = string.Empty;
	public string MessageText = string.Empty;
	public string ImageURL = string.Empty;
	public string AcceptText = string.Empty;
	public string DeclineText = string.Empty;
  public string Destination = string.Empty;

	public AnnoucementVO(string id = "") {
		this.ID = id;
  }
}
