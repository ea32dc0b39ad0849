/*
 * Defines shared data holders and static settings: a lesson and word index pair, one vocabulary
 * entry with its French and English text, image, audio and a count, and a class of static fields
 * for experience values, lesson data and store and server options. The static fields belong to the
 * type, so any script can reach them without an instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class WordClass
{
    /// <summary>
    /// Both indexes start at -1, a value outside any zero-based list position.
    /// </summary>
    public int Lesson = -1;
    public int Word = -1;
}

public class DataClass
{
    public string ID;
    public string French;
    public string English;
    public Texture2D Image;
    public AudioClip Audio;
    public int NoofMaster;
}

public class Constants : MonoBehaviour{

	public static int XPLevel = 300;
	public static int XPFirstLevel = 300;
	public static int LessionNum = 1;
	public static int LessonStartFrom = 1;
	public static int XPInc = 4;
	public static int XPDynamitInc = 3;
	public static int XPDec = 0;
	public static int XPDynamitDec = 0;
	/// <summary>
	/// A JSON object for a fresh profile in which every value is a string, including the day lists
	/// stored as the text "[]" and the game entries of three dash-joined numbers. The keys lesson1
	/// through lesson50 appear out of order, which JSON parsing ignores.
	/// </summary>
	public static string NewUserData = "{\"paid\":\"0002-12-31\",\"calenderdays\":\"\",\"calendertime\":\"\",\"memory\":\"0\",\"spelling\":\"0\",\"verbal\":\"0\",\"image\":\"0\",\"lpi\":\"0\",\"xp\":\"1\",\"isFB\":\"n\",\"choices\":\"yy\",\"day0\":\"[]\",\"day1\":\"[]\",\"day2\":\"[]\",\"day3\":\"[]\",\"day4\":\"[]\",\"day5\":\"[]\",\"day6\":\"[]\",\"game1\":\"0-0-0\",\"game2\":\"0-0-0\",\"game3\":\"0-0-0\",\"game4\":\"0-0-0\",\"game5\":\"0-0-0\",\"game6\":\"0-0-0\",\"game7\":\"0-0-0\",\"game8\":\"0-0-0\",\"lesson1\":\"\",\"lesson2\":\"\",\"lesson3\":\"\",\"lesson4\":\"\",\"lesson5\":\"\",\"lesson6\":\"\",\"lesson7\":\"\",\"lesson8\":\"\",\"lesson9\":\"\",\"lesson10\":\"\",\"lesson11\":\"\",\"lesson12\":\"\",\"lesson13\":\"\",\"lesson14\":\"\",\"lesson15\":\"\",\"lesson17\":\"\",\"lesson16\":\"\",\"lesson19\":\"\",\"lesson18\":\"\",\"lesson21\":\"\",\"lesson20\":\"\",\"lesson23\":\"\",\"lesson22\":\"\",\"lesson25\":\"\",\"lesson24\":\"\",\"lesson27\":\"\",\"lesson26\":\"\",\"lesson29\":\"\",\"lesson28\":\"\",\"lesson31\":\"\",\"lesson30\":\"\",\"lesson34\":\"\",\"lesson35\":\"\",\"lesson32\":\"\",\"lesson33\":\"\",\"lesson38\":\"\",\"lesson39\":\"\",\"lesson36\":\"\",\"lesson37\":\"\",\"lesson42\":\"\",\"lesson43\":\"\",\"lesson40\":\"\",\"lesson41\":\"\",\"lesson46\":\"\",\"lesson47\":\"\",\"lesson44\":\"\",\"lesson45\":\"\",\"lesson50\":\"\",\"lesson49\":\"\",\"lesson48\":\"\"}";
	
	public static int WordWrapLength = 12;
	/// <summary>
	/// Lesson titles separated by commas; a few entries hold a tab between two titles, so splitting
	/// on commas alone leaves those pairs joined.
	/// </summary>
	public static string LessonNames = "Numbers,Days and Colours,More Numbers,Months and Seasons,Your body,Greetings,Family,Adjectives,Around the House,More Greetings,Gender,Jobs and titles,Time and date,The weather,Possessives,Using etre\tAnimals,C'est vs il est\tCountries,Emotions,Plurals,More Adjectives,Regular -er verbs\tAilments,Regular -ir verbs\tChristmas,Using etre\tEaster,Food,Introducing Avoir\tHalloween,Age,Going out to eat,Comparisons,Introducing faire\tValentines Day,Holidays,More about Holidays,Holiday phrases,Using prendre\tDriving,Around the city,Transport,At the chemist,Post office and ban,Going Out,Frequency,Likes and dislikes,Introducing mettre\tMedia & Comms,Even more numbers,Taking a taxi,At the shops,More shopping,Prepositions,Introducing aller\tSenses,Chores and Commands,At the cinema,Sports";
	/// <summary>
	/// Starts empty, and being static it keeps its contents across scene loads for the life of the
	/// app.
	/// </summary>
	public static List<int> UnlockedLesson = new List<int>();
	
	public static string IOS1 = "com.orb.lffs";
	public static string IOS2 = "";
	public static string IOS3 = "com.orb.lffa";

	public static string Android1 = "";
	public static string Android2 = "";
	public static string Android3 = "";

	public static bool AudioFromServer = false;

	public static string MoreGamesURL = "";
		
}
