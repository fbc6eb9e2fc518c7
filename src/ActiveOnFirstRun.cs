using System.IO;
using UnityEngine;

/// <summary>
/// On the LevelController: tells whether this is the game's first start on this machine, by a marker file
/// kept beside the leaderboard's.
/// </summary>
public class ActiveOnFirstRun : MonoBehaviour {
	private bool m_FirstRun;

	// Decided in Awake, so CheckFirstRun.Start can ask.
	void Awake () {
		string marker = Application.persistentDataPath + "/firstRun.dat";
		m_FirstRun = !File.Exists(marker);
		File.WriteAllText(marker, "");
	}

	public bool IsFirstRun () {
		return m_FirstRun;
	}
}
