/*
 * Serializable state of one grid box: its input value, found flag, candidate text and view state,
 * with "." as the default input value.
 */
using System;
using UnityEngine;

[Serializable]
public class BoxDataVO {
	public string InputValue = ".";
	public bool IsFound;
	public string Candidates = string.Empty;
	public int CurrentViewState = 0;

	public BoxDataVO(string inputValue = ".", bool isFound = false, string candidates = "", int currentViewState = 0) {
		this.InputValue = inputValue;
		this.IsFound = isFound;
		this.Candidates = candidates;
		this.CurrentViewState = currentViewState;
	}
}
