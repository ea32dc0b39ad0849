using UnityEngine;

/// <summary>
/// One letter tile: qChar is its text (one or two letters), qTr the tile's transform.
/// </summary>
public class QuestLetter
{
	public string qChar;
	public Transform qTr;

	public QuestLetter(string qChar, Transform qTr)
	{
		this.qChar = qChar;
		this.qTr = qTr;
	}
}
