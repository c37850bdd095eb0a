/*
 * Serializable record of one achievement's identity and text, its point value, its completion
 * flag, and current against total counts.
 */
using System;
using UnityEngine;

[Serializable]
public class AchievementVO {
	public string Key = string.Empty;
	public string Name = string.Empty;
	public string Description = string.Empty;
	public string ID = string.Empty;
	public float Points = 0.0f;
	public bool Completed = false;
	public bool isIncremental = false;
	public int Count = 0;
	public int TotalCount = 0;
} // class
