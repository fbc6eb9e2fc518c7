/*
 * Stores the final score, total height and SEB of a finished game; ValuesArray returns them in
 * that order and ClearEndGameScore zeroes them.
 */
using UnityEngine;

public class EndOfGameScoreHolder : MonoBehaviour {
	[SerializeField]
	private int m_score;

	[SerializeField]
	private int m_totalHeight;

	[SerializeField]
	private int m_SEB;

	public void SetEndGameScore (int score, int height, int seb) {
		m_score = score;
		m_totalHeight = height;
		m_SEB = seb;
	}

	public void ClearEndGameScore() {
		m_score = 0;
		m_totalHeight = 0;
		m_SEB = 0;
	}

	public int[] ValuesArray () {
		return new int[3] {m_score, m_totalHeight, m_SEB};
	}
}
