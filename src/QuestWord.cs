/// <summary>
/// A word to ask for: spanWord holds the lesson's foreign (French) word, engWord its English meaning.
/// </summary>
public class QuestWord
{
	public string spanWord;
	public string engWord;

	public QuestWord(string spanWord, string engWord)
	{
		this.spanWord = spanWord;
		this.engWord = engWord;
	}
}
